/*
 * Shows a chapter header: its collection image, name and letter count, plus a finished or
 * unfinished colour scheme chosen from GameData progress. SetChapter stores the index and calls
 * Refresh. Refresh does nothing until an index of zero or more has been set. A chapter counts as
 * finished when GetLastLvValue is not above FinishLvValue, or when its index is below the solved
 * level's chapter. PlayClearAni refreshes the header, sets whether the clear mark is visible, and
 * then runs a fade, rise and scale sequence on that mark.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChapterUIItemHead : MonoBehaviour
{
    public Image clearImg; //通关标识

    public Image headBgImg;
    public Image clipImg;

    public Image collectBg;
    public Image collectImg;
    public Image collectTxtBg;

    public Text collectTxt; //几张收藏。
    public Text chapterNameTxt; //章节。
    public Text chapterLetterTxt;

    public AnimationCurve clearAniCurve;

    [Header("solved：完成后颜色，not：未完成颜色")]
    public Color collectBgSolvedColor = new Color32(177, 245, 26, 255);

    public Color collectBgNotColor = new Color32(218, 197, 150, 255);

    public Color collectImgSolvedColor = Color.white;
    public Color collectImgNotColor = new Color32(0, 0, 0, 127);

    public Color collectTxtBgSolvedColor = new Color32(28, 161, 67, 255);
    public Color collectTxtBgNotColor = new Color32(153, 142, 113, 255);

    public Color collectTxtSolvedColor = new Color32(251, 254, 32, 255);
    public Color collectTxtNotColor = new Color32(215, 200, 161, 255);

    /// <summary>
    /// A value of -1 means no chapter is assigned yet, and Refresh returns early.
    /// </summary>
    private int _chapterIndex = -1;

    public bool debug = false;
    public int debugChapterIndex;

    public int ChapterIndex
    {
        get { return _chapterIndex; }
    }


    public void SetChapter(int chapterIndex)
    {
        _chapterIndex = chapterIndex;
        Refresh();
    }

    //显示图片，章节title名。
    public void Refresh()
    {
        if (_chapterIndex < 0)
        {
            return;
        }

        var runtimeChapterDomain = GameData.Instance.runtimeChapters[_chapterIndex];
        collectImg.sprite = runtimeChapterDomain.chapter.collectionImage;
        chapterNameTxt.text = runtimeChapterDomain.chapter.ChapterName;
        chapterLetterTxt.text =
            runtimeChapterDomain.chapter.letterCount + " " + "Letters";
        var lastLevel = GameData.Instance.GetLastLvValue();
        // When the last level value does not exceed FinishLvValue, every chapter is drawn as
        // finished, whatever its index.
        if (lastLevel <= GameData.Instance.FinishLvValue)
        {
            ShowAs(true);//打开已经完成的章节。
        }
        else
        {
            // Otherwise only chapters before the solved level's chapter count as finished, so that
            // chapter and all later ones show the unfinished colours.
            ShowAs(_chapterIndex < GameData.Instance.solvedLevel.ChapterIndex);
        }
    }

    public void ShowAs(bool Finish)
    {
        if (Finish)
        {
            collectImg.color = collectImgSolvedColor;
            collectBg.color = collectBgSolvedColor;
            // Shows or hides the clear mark instantly, with no animation. PlayClearAni handles the
            // animated case.
            clearImg.gameObject.SetActive(true);
            collectTxt.color = collectTxtSolvedColor;
            collectTxtBg.color = collectTxtBgSolvedColor;
        }
        else
        {
            collectImg.color = collectImgNotColor;
            collectBg.color = collectBgNotColor;
            clearImg.gameObject.SetActive(false);
            collectTxt.color = collectTxtNotColor;
            collectTxtBg.color = collectTxtBgNotColor;
        }
    }

    public void PlayClearAni()
    {
        Refresh();// 更新章节进度
        // Sets the mark's visibility again from the chapter comparison alone, overriding what
        // Refresh set through ShowAs.
        if (_chapterIndex < GameData.Instance.solvedLevel.ChapterIndex)
        {
            clearImg.gameObject.SetActive(true);
        }
        else
        {
            clearImg.gameObject.SetActive(false);
        }

        // Starts the mark at zero scale so the coroutine can grow it from nothing.
        clearImg.transform.localScale = new Vector3(0, 0, 0);
        StartCoroutine(DoPlayClearAni());
    }

    IEnumerator DoPlayClearAni()
    {
        clearImg.SetNativeSize();//image大小根据内含图片设置。
        clearImg.transform.localScale = Vector3.zero;
        var color = clearImg.color;
        color.a = 0;//变为完全透明，逐渐显示。
        clearImg.color = color;
        clearImg.DOFade(1, 0.3f);
        var rt = (RectTransform) clearImg.transform;
        var startPos = rt.anchoredPosition;
        // Raises the mark 32 units over 0.6 s along clearAniCurve. It ends above its start unless
        // the curve returns to 0.
        rt.DOAnchorPosY(startPos.y + 32, 0.6f, false).SetEase(clearAniCurve);
        rt.DOScale(1.3f, 0.15f).SetEase(Ease.OutSine);//幅度变换，
        // Overshoots to 1.3 in 0.15 s, waits that long, then settles to 0.8 over 0.18 s.
        yield return new WaitForSeconds(0.15f);
        rt.DOScale(0.8f, 0.18f).SetEase(Ease.InSine);
    }

    void Update()
    {
        if (debug)
        {
            debug = false;
            SetChapter(debugChapterIndex);
        }
    }
}
