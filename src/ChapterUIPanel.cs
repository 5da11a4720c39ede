/*
 * Lists every chapter as a scrolling column of ChapterUIItem blocks and handles entering a level
 * when a section is clicked. Instance finds a copy in the scene or instantiates the prefab and
 * leaves it inactive, and AsyPreLoad does the same through the async loader. Awake builds the
 * chapter items once. After that, each OnEnable rescrolls and refreshes them, unless one of the
 * ReadyShow methods cleared autoRefresh after setting a prepared look. ShowFromRight and
 * HideToRight slide root sideways by 880 units and keep _showing true during the slide, which
 * blocks section clicks. Selecting a section copies its chapter and section data into GameData and
 * opens LevelUIManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChapterUIPanel : MonoBehaviour
{
    private static ChapterUIPanel _instance;

    private bool _showing;
    public AnimationCurve showCurve;
    public AnimationCurve hideCurve;

    public RectTransform root;


    public RectTransform chapterRoot;

    public ChapterUIItem chapterUIItemPre;

    public RectTransform comingSoon;

    public float topPadding = 0;
    public float space = 20;
    public float bottomPadding = 0;

    public bool debug;


    public static ChapterUIPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ChapterUIPanel>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<ChapterUIPanel>("Prefab/Canvas",
                        "ChapterUIPanel"));
                    // Deactivated right after creation; ShowFromRight activates it.
                    _instance.gameObject.SetActive(false);
                }
            }

            return _instance;
        }
    }

    public static IEnumerator AsyPreLoad()
    {
        yield return null;
        // Skips loading when an instance already exists. The callback checks again in case
        // Instance created one while the load was pending.
        if (_instance == null)
        {
            var wait = true;
            string path = "Prefab/Canvas/ChapterUIPanel";
            AsynResourceLoader.Instance.Load<ChapterUIPanel>(path, (prefab) =>
            {
                if (_instance == null)
                {
                    _instance = Instantiate(prefab);
                    _instance.gameObject.SetActive(false);
                }

                wait = false;
            });

            // Holds the coroutine until the load callback has run.
            while (wait)
            {
                yield return null;
            }
        }
    }

    private bool _hasInit = false;

    private List<ChapterUIItem> _nowChapters = new List<ChapterUIItem>();


    public Transform PiggyPosition;

    public List<ChapterUIItem> NowChapters
    {
        get { return _nowChapters; }
    }

    /// <summary>
    /// Cleared by ReadyShowFinishChapter and ReadyShowFinishSection so the next OnEnable keeps
    /// their prepared look. OnEnable sets it back to true afterwards.
    /// </summary>
    [NonSerialized] public bool autoRefresh = true;

    void Awake()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
        chapterUIItemPre.gameObject.SetActive(false);
        CreateChapters();
        _hasInit = true;
    }

    public void ShowSectionBttAni()
    {
        var sectionIndex = -1;
        var chapterIndex = -1;
        // With isLevelMax set and isSectionMax not set, both hinted buttons are in the solved
        // chapter: the section just before the solved section, and the solved section itself.
        if (CreateGameLevel.Instance.isLevelMax && !CreateGameLevel.Instance.isSectionMax)
        {
            chapterIndex = GameData.Instance.solvedLevel.ChapterIndex;
            sectionIndex = GameData.Instance.solvedLevel.SectionIndex - 1;
            var finishedSection = _nowChapters[chapterIndex].Sections[sectionIndex];
            finishedSection.ShowHintAni();
            var currentSection = _nowChapters[chapterIndex].Sections[GameData.Instance.solvedLevel.SectionIndex];
            currentSection.ShowHintAni();
        }
        else if (CreateGameLevel.Instance.isLevelMax && CreateGameLevel.Instance.isSectionMax)
        {
            // With both flags set, the first hint goes to the last section of the previous
            // chapter, clamped to chapter 0. The second goes to the solved section.
            chapterIndex = GameData.Instance.solvedLevel.ChapterIndex - 1;
            if (chapterIndex < 0)
            {
                chapterIndex = 0;
            }

            sectionIndex = GameData.Instance.runtimeChapters[chapterIndex].sections.Count - 1;
            var finishedSection = _nowChapters[chapterIndex].Sections[sectionIndex];
            finishedSection.ShowHintAni();
            var currentSection = _nowChapters[GameData.Instance.solvedLevel.ChapterIndex]
                .Sections[GameData.Instance.solvedLevel.SectionIndex];
            currentSection.ShowHintAni();
        }
    }

    private void CreateChapters()
    {
        foreach (var item in _nowChapters)
        {
            Destroy(item.gameObject);
        }

        _nowChapters.Clear(); // 重新布局章节
        var y = topPadding;
        for (int i = 0; i < GameData.Instance.runtimeChapters.Count; i++)
        {
            var runtimeChapterDomain = GameData.Instance.runtimeChapters[i];
            var item = Instantiate(chapterUIItemPre, chapterRoot);
            item.SetChapter(i); //根据章节数，产生item.
            item.gameObject.SetActive(true);
            item.onSectionSelect = OnSelectSection;
            var rect = (RectTransform) item.transform;
            rect.anchoredPosition = new Vector2(0, -y);
            // Each item has already sized itself in SetChapter, so its height can be read here.
            // Example with topPadding 0, space 20 and heights 453 and 353: the items sit at 0 and
            // -473, and y ends at 846.
            y += rect.sizeDelta.y + space;
            _nowChapters.Add(item);
        }

        comingSoon.anchoredPosition = new Vector2(0, -y);
        // Places comingSoon below the last chapter. The fixed 20 plus bottomPadding are added to
        // the content height.
        y += comingSoon.sizeDelta.y + space + 20 + bottomPadding;
        var sd = chapterRoot.sizeDelta;
        sd.y = y;
        chapterRoot.sizeDelta = sd;
    }

    private void RefreshAnchoredPos()
    {
        ScrollToChapter(GameData.Instance.ChapterIndex);
    }

    public void ReadyShowFinishChapter()
    {
        autoRefresh = false;
        if (GameData.Instance.FinishLvValue <
            GameData.Instance.GetLastLvValue())
        {
            // Draws the previous chapter as unfinished and scrolls to it. If FinishLvValue is not
            // below the last level value, the last chapter is used instead.
            NowChapters[GameData.Instance.ChapterIndex - 1].head.ShowAs(false);
            ScrollToChapter(GameData.Instance.ChapterIndex - 1);
        }
        else
        {
            NowChapters[NowChapters.Count - 1].head.ShowAs(false);
            ScrollToChapter(NowChapters.Count - 1);
        }

        ShowFromRight(false);
    }

    public void ReadyShowFinishSection()
    {
        autoRefresh = false;
        var chapterIndex = GameData.Instance.ChapterIndex;
        var sectionIndex = GameData.Instance.SectionIndex - 1;
        // Stepping back from section 0 wraps to the last section of the previous chapter. For
        // example, chapter 2 section 0 resolves to chapter 1's last section.
        if (sectionIndex < 0)
        {
            chapterIndex--;
            sectionIndex = GameData.Instance.runtimeChapters[chapterIndex].chapter.Sections.Count - 1;
        }

        // Draws the resolved section with the status-1 look and the current section as locked
        // (status 0).
        NowChapters[chapterIndex].Sections[sectionIndex].ShowAs(1);
        NowChapters[GameData.Instance.ChapterIndex].Sections[GameData.Instance.SectionIndex].ShowAs(0);
        ShowFromRight(false);
    }

    public void ScrollToChapter(int chapterIndex)
    {
        var y = 0f;
        // Adds up the heights and spacing of all earlier chapters to get the top offset of the
        // target chapter.
        for (int i = 0; i < chapterIndex; i++)
        {
            var item = _nowChapters[i];
            var rect = (RectTransform) item.transform;
            y += rect.sizeDelta.y + space;
        }

        var parentRt = (RectTransform) chapterRoot.transform.parent;
        var parentHeight = parentRt.sizeDelta.y;
        var childHeight = chapterRoot.sizeDelta.y;
        var scrolHeight = childHeight - parentHeight;
        // The offset is capped at the scroll range. Example: content 2000 high inside a 1200
        // viewport scrolls at most 800.
        y = y > scrolHeight ? scrolHeight : y;
        chapterRoot.anchoredPosition = new Vector2(0, y);
    }

    void OnSelectSection(int chapterIndex, int sectionIndex)
    {
        // Ignores clicks while the panel is sliding in or out.
        if (_showing)
        {
            return;
        }

        var runtimeChapterDomain = GameData.Instance.runtimeChapters[chapterIndex];
        GameData.Instance.ChapterIndex = chapterIndex;
        GameData.Instance.ChapterName = runtimeChapterDomain.chapter.ChapterName;
        GameData.Instance.SectionIndex = sectionIndex;
        var runtimeSectionDomain = runtimeChapterDomain.sections[sectionIndex];
        GameData.Instance.SectionName = runtimeSectionDomain.sectionName;
        GameData.Instance.SectionCount = runtimeChapterDomain.sections.Count;
        GameData.Instance.LettersCount = runtimeChapterDomain.chapter.letterCount;

        CommonUIManager.Instance.titleText.SetMode(TitleMode.Section);
        HideToRight(false);
        LevelUIManager.Instance.mode = string.Empty;
        LevelUIManager.Instance.gameObject.SetActive(true);
    }

    void OnEnable()
    {
        // Sets the return mode on every enable, before the init check.
        CommonUIManager.Instance.returnBtt.ReturnMode = ReturnMode.ChapterMode;
        if (!_hasInit)
        {
            return;
        }

        if (autoRefresh)
        {
            Refresh();
        }

        // Resets the flag so only one enable is skipped per ReadyShow call.
        autoRefresh = true;
    }

    public void Refresh()
    {
        RefreshAnchoredPos();
        for (int i = 0; i < _nowChapters.Count; i++)
        {
            _nowChapters[i].Refresh();
        }
    }


    public void ShowFromRight(bool fromRight)
    {
        gameObject.SetActive(true);
        var rootPos = root.anchoredPosition;
        if (fromRight)
        {
            // Starts 880 units off-screen on the chosen side, where false means left. After a 0.3
            // s delay it slides to x 0.
            rootPos.x = 880;
        }
        else
        {
            rootPos.x = -880;
        }

        root.anchoredPosition = rootPos;
        // Stays true from here until the slide completes, including the 0.3 s delay, so clicks are
        // blocked the whole time.
        _showing = true;
        Function.delayCall(() =>
        {
            root.DOAnchorPosX(0, 0.5f).SetEase(showCurve).OnComplete(() => { _showing = false; });
        }, 0.3f);
    }

    public void HideToRight(bool toRight)
    {
        // Does nothing when the panel is already inactive, so _showing is left unchanged.
        if (gameObject.activeSelf)
        {
            _showing = true;
            var posX = -880;
            if (toRight)
            {
                posX = 880;
            }

            root.DOAnchorPosX(posX, 0.5f).SetEase(hideCurve).OnComplete(() =>
            {
                _showing = false;
                gameObject.SetActive(false);
            });
        }
    }

    void Update()
    {
        // Escape acts as the return button only when UI input is enabled and no float panel is
        // showing.
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput && !UIFloatPanel.IsShow())
        {
            CommonUIManager.Instance.returnBtt.OnReturnButtonClick();
        }

        if (debug)
        {
            debug = false;
            CreateChapters();
        }
    }
}
