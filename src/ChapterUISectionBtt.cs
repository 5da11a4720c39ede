/*
 * Draws one section button as locked, unsolved or solved from GameData progress and forwards
 * clicks through onClick. SetSection stores the chapter and section index and then refreshes.
 * Refresh computes a status of 0, 1 or 2, and ShowAs applies the matching colours, flag sprite and
 * Button enabled state. Clicks arrive through IPointerClickHandler and are ignored while the
 * stored status is 0. ShowHintAni plays a Spine hint over the flag and tweens the colours from the
 * old look to the refreshed one over 3 s.
 */
using System;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChapterUISectionBtt : MonoBehaviour, IPointerClickHandler
{
    public Action<ChapterUISectionBtt> onClick;

    public Image bg;
    public Text nameTxt;
    public Image flagImg;


    public Sprite sovledFlag;
    public Sprite lockFlag;
    public Sprite noSovledFlag;


    private int _sectionIndex = 0;

    /// <summary>
    /// 0 shows the lock flag, 1 the unsolved flag and 2 the solved flag. Only Refresh writes this
    /// value.
    /// </summary>
    private int _status = 0;

    public Color bgLockedColor = new Color32(191, 180, 151, 255);
    public Color bgSovledColor = new Color32(156, 202, 53, 255);

    public Color nameTxtSolvedColor = new Color32(28, 161, 67, 255);
    public Color nameTxtNotSolvedColor = new Color32(153, 144, 121, 255);

    private int _chapterIndex = -1;


    private Button _btt;

    public int ChapterIndex
    {
        get { return _chapterIndex; }
    }

    public int SectionIndex
    {
        get { return _sectionIndex; }
    }

    private Button Btt
    {
        get
        {
            if (_btt == null)
            {
                _btt = GetComponent<Button>();
            }

            return _btt;
        }
    }

    public void SetSection(int chapterIndex, int sectionIndex)
    {
        _chapterIndex = chapterIndex;
        _sectionIndex = sectionIndex;
        Refresh();
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        // Clicks are filtered by _status, not the Button's enabled state, so calling ShowAs from
        // outside changes the look but not whether clicks pass.
        if (_status != 0 && onClick != null)
        {
            MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
            onClick(this);
        }
    }

    public void Refresh()
    {
        if (_chapterIndex < 0)
        {
            return;
        }

        nameTxt.text = GameData.Instance.runtimeChapters[_chapterIndex].sections[_sectionIndex].sectionName;
        var lastLevel = GameData.Instance.GetLastLvValue();
        // The default of 2 means every section is drawn solved when the last level value does not
        // exceed FinishLvValue.
        var status = 2;
        if (lastLevel > GameData.Instance.FinishLvValue)
        {
            status = 0;
            // Example with the solved level at chapter 1, section 3: chapter 0 gives 2, chapter 1
            // sections 0 to 2 give 2, section 3 gives 1, later sections give 0, and chapter 2
            // onward gives 0.
            if (_chapterIndex < GameData.Instance.solvedLevel.ChapterIndex)
            {
                status = 2;
            }
            else if (_chapterIndex == GameData.Instance.solvedLevel.ChapterIndex)
            {
                if (_sectionIndex < GameData.Instance.solvedLevel.SectionIndex)
                {
                    status = 2;
                }
                else if (_sectionIndex == GameData.Instance.solvedLevel.SectionIndex)
                {
                    status = 1;
                }
            }
        }

        _status = status;
        ShowAs(status);
    }

    public void ShowAs(int status)
    {
        if (status == 0)
        {
            bg.color = bgLockedColor;
            flagImg.sprite = lockFlag;
            nameTxt.color = nameTxtNotSolvedColor;
            Btt.enabled = false;
        }
        else if (status == 1)
        {
            bg.color = bgSovledColor;
            flagImg.sprite = noSovledFlag;
            nameTxt.color = nameTxtSolvedColor;
            Btt.enabled = true;
        }
        else
        {
            bg.color = bgSovledColor;
            flagImg.sprite = sovledFlag;
            nameTxt.color = nameTxtSolvedColor;
            Btt.enabled = true;
        }

        // Resizes the flag Image so each sprite shows at its own native size.
        flagImg.SetNativeSize();
    }

    public void ShowHintAni()
    {
        var hintObj = Instantiate(((GameObject) ResourceManager.LoadObject("Prefab", "HintAnimation")));
        // The hint is parented to the flag at its local origin and scaled to half size.
        hintObj.transform.SetParent(flagImg.transform);
        hintObj.transform.localPosition = Vector3.zero;
        hintObj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        var anim = hintObj.GetComponent<SkeletonAnimation>();
        anim.AnimationState.SetAnimation(0, "RC", false);
        // Saves the old colours, lets Refresh compute the new ones, then restores the old ones so
        // DOColor can fade across over 3 s. The flag sprite and button state still switch at once.
        var oldtextcolor = nameTxt.color;
        var oldbgcolor = bg.color;
        Refresh();
        var newbgcolor = bg.color;
        var newtextcolor = nameTxt.color;
        bg.color = oldbgcolor;
        nameTxt.color = oldtextcolor;
        bg.DOColor(newbgcolor, 3f);
        nameTxt.DOColor(newtextcolor, 3f);
    }
}
