/*
 * Runs the play-screen canvas: its entry animation, its exit animation and the Escape key. The
 * static accessor and the async preloader create a single deactivated instance from the PlayCanvas
 * prefab. Start runs DoShow the first time, and OnEnable runs it on every later activation. DoShow
 * slides the bottom bar and the crossword area into place, then reveals the grid squares and the
 * letter tiles in random order, one each step. Update turns Escape into three actions: pausing,
 * resuming, or leaving a finished level. It reads the shared mode, timer and isWin flags to decide
 * which one applies.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Expects CreateGameLevel on the same GameObject, and expects the Root/bottomBorder,
/// Root/bottleButton and Root/ShuffleCenterPostion children to exist, because Awake looks them up
/// by path.
/// </summary>
public class PlayUIManager : MonoBehaviour
{
    private static PlayUIManager _instance;
    /// <summary>
    /// Slide time in seconds for the bottom bar. The crossword area uses this value plus 0.4, and
    /// the random reveals are delayed by this much after DoShow.
    /// </summary>
    private float duration = 0.3f;
    private float squareDuration = 0.3f;
    /// <summary>
    /// Pause between two reveal steps. Each square or tile costs at least this long, or at least
    /// one frame, so a grid of N squares finishes in at least N steps.
    /// </summary>
    private float mapWaitTimer = 0.01f;
    /// <summary>
    /// Base time for the jump animations: the rise lasts time*2 (0.6s), the scale-up time*0.5
    /// (0.15s) and the settle-back time*0.6 (0.18s).
    /// </summary>
    private float time = 0.3f;
    public GameObject Root;
    public BottleAnimation bottle;
    public HintBtt hintBtt;
    private float m_Scale = 1f;
    private GameObject ShuffleImage;
    [HideInInspector]
    public GameObject bottleButton;
    public GameObject CrosswordAreaImage;
    /// <summary>
    /// How many units below its resting Y the bottom bar starts in DoShow and ends in onDisableAni.
    /// </summary>
    private float bottomBorderOffset = 140f;
    private GameObject BackGroundBlack;
    /// <summary>
    /// 底部下边条
    /// </summary>
    private GameObject bottomBorder;
    /// <summary>
    /// 底部下边条的Y
    /// </summary>
    private float bottomBorderPostionY;
    private GameObject ShuffleButtonBackGround;
    public GameObject HintButtonBackGround;
    /// <summary>
    /// 是否按了esc
    /// </summary>
    public bool isEsc = true;
    /// <summary>
    /// Set in Start; nothing in this class reads it.
    /// </summary>
    private bool isEnable;
    /// <summary>
    /// 上部分曲线
    /// </summary>
    public AnimationCurve bgCurve;
    /// <summary>
    /// 地图盘曲线
    /// </summary>
    public AnimationCurve AreaCurve;
    /// <summary>
    /// 底部下边条
    /// </summary>
    public AnimationCurve bgHideCurve;
    /// <summary>
    /// 地图盘曲线
    /// </summary>
    public AnimationCurve AreaHideCurve;
    /// <summary>
    /// 方格跳跃曲线
    /// </summary>
    public AnimationCurve PingPongCurve;
    /// <summary>
    /// 方格缩放曲线
    /// </summary>
    public AnimationCurve ScaleCurve;
    /// <summary>
    /// 转盘
    /// </summary>
    private GameObject robImage;
    /// <summary>
    /// Parent of the letter tiles. endCall re-activates it, and onDisableAniMap fades every Picture
    /// under it.
    /// </summary>
    private GameObject ShuffleCenterPostion;

    public static PlayUIManager Instance
    {
        get
        {
            // Uses a scene instance if one exists; otherwise it loads and instantiates the prefab,
            // which is left inactive, so callers must activate it themselves.
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayUIManager>();
                if (_instance == null)
                {
                    GameObject prefab = ResourceManager.LoadMono<PlayUIManager>("Prefab/Canvas", "PlayCanvas").gameObject;
                    GameObject go = GameObject.Instantiate(prefab);
                    _instance = go.GetComponent<PlayUIManager>();
                    _instance.gameObject.SetActive(false);
                    if (_instance == null)
                    {
                        Debug.LogError("实例化出错。。。");
                    }
                }
            }
            return _instance;
        }
    }

    // 异步预加载该界面,切换场景的时候预加载  第一次进入游戏也得预加载,否则按ESC的时候会出问题
    public static IEnumerator AsyPreLoad()
    {
        // Does nothing when an instance already exists, so calling it on every scene switch is
        // cheap.
        if (_instance == null)
        {
            bool wait = true;

            string path = "Prefab/Canvas/" + "PlayCanvas";
            AsynResourceLoader.Instance.Load<PlayUIManager>(path, delegate (PlayUIManager obj)
            {
                // Checked again because the synchronous Instance getter may have created the
                // canvas while the asynchronous load was still pending; this keeps a second copy
                // from replacing it.
                if (_instance == null)
                {
                    GameObject go = GameObject.Instantiate(obj).gameObject;
                    _instance = go.GetComponent<PlayUIManager>();
                    _instance.gameObject.SetActive(false);
                }

                wait = false;
            });

            // Keeps the caller's coroutine suspended, one frame at a time, until the load callback
            // clears the flag.
            while (wait)
            {
                yield return null;
            }

        }
    }

    private CreateGameLevel _createGameLv;
    public CreateGameLevel _CreateGameLevel
    {
        get
        {
            // Caches the sibling component on first access; a later GetComponent is not repeated
            // even if the component is replaced.
            if (_createGameLv == null)
            {
                _createGameLv = GetComponent<CreateGameLevel>();
            }
            return _createGameLv;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Resets the Escape state machine. mode "Show" means the next Escape opens the pause
        // panel, and timer 1.0 is already above the 0.5 debounce, so the first press is accepted
        // at once.
        isFlag = false;
        mode = "Show";
        timer = 1.0f;
        isWinStart = false;
        GetComponent<Canvas>().worldCamera = Camera.main;
        if (bottomBorder == null)
        {
            bottomBorder = transform.Find("Root/bottomBorder").gameObject;
            // Stores the bar's designed resting Y before any tween moves it. DoShow and
            // onDisableAniMap offset from this value, so it must be read here rather than after
            // DoShow.
            bottomBorderPostionY = bottomBorder.transform.GetComponent<RectTransform>().anchoredPosition.y;
        }

        if (ShuffleButtonBackGround == null)
        {
            ShuffleButtonBackGround = bottomBorder.transform.Find("ShuffleButtonBackGround").gameObject;
        }

        if (HintButtonBackGround == null)
        {
            HintButtonBackGround = bottomBorder.transform.Find("HintButtonBackGround").gameObject;
        }

        if (bottleButton == null)
        {
            bottleButton = transform.Find("Root/bottleButton").gameObject;
        }

        if (ShuffleCenterPostion == null)
        {
            ShuffleCenterPostion = transform.Find("Root/ShuffleCenterPostion").gameObject;
        }
    }
    [SerializeField]
    private Text Text_free;
    [SerializeField]
    private Text Text_doubleCD;
    [SerializeField]
    Material Material_Shine;

    void Start()
    {
        isEnable = true;
        Text_doubleCD.text = SDKInfo.Inst.FiveLevelCoinRewordCD + "min";
        // Set before DoShow so that later OnEnable calls also run DoShow. The first OnEnable
        // happens before Start and is skipped, which stops the entry animation from running twice.
        _hasInit = true;
        DoShow();
    }

    public bool isFlag;
    public string mode;
    public float timer;
    public bool isWinStart;
    public bool isWinEnd;
    private TitleText TitleText;
    // Update is called once per frame
    void Update()
    {
        // The timer only advances while isFlag is set and freezes once it passes 1.0, which is
        // still above the 0.5 threshold below.
        if (isFlag)
        {
            this.timer += Time.deltaTime;
            if (this.timer > 1.0f)
            {
                isFlag = false;
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput && !UIFloatPanel.IsShow())
        {
            // Toggling pause requires the debounce time to have passed and requires that no guide,
            // extra-word view, shop, themes or how-to-play panel is open. It is also blocked when
            // the win sequence has started while isKeep is set.
            if (this.timer > 0.5f && isEsc && !CreateGameLevel.Instance.IsNG() && !CreateGameLevel.Instance.IsExtraWord() && !CreateGameLevel.Instance.IsStar() && !CreateGameLevel.Instance.IsButterflyGuide() && !(isWinStart && CreateGameLevel.Instance.isKeep) && !(bottle.isExtraWord || CoinShop.Instance.gameObject.activeSelf || ThemesUIManager.Instance.isThemes || HtpUIManager.Instance.isHtp))
            {
                if (mode == "Show")
                {
                    CreateGameLevel.Instance.isKeep = false;
                    Show();
                    mode = "Close";
                    // Resetting to 0 means a second Escape must wait about 0.5s before it closes
                    // the pause panel again.
                    timer = 0;
                    this.isFlag = true;
                }
                else
                {
                    CreateGameLevel.Instance.isKeep = true;
                    Hide();
                    mode = "Show";
                    // Starts at 0.5, so the next frame that adds any deltaTime passes the check;
                    // reopening the pause panel is therefore almost immediate.
                    this.timer = 0.5f;
                    this.isFlag = true;
                }
            }
            else if (this.timer > 0.5f && isEsc && isWinStart && isWinEnd)
            {
                // Cleared so that the exit logic below runs once per win. DoShow sets it back to
                // true on the next entry.
                isEsc = false;
                if (MonoSingleton<Test>.Instance.IsTest)
                {
                    CreateGameLevel.Instance.isLevelMax = true;
                    CreateGameLevel.Instance.isSectionMax = true;
                    CreateGameLevel.Instance.isCurrent = true;
                }
                // Three outcomes. Last level of a section that is not the last section: award
                // sectionFinishReward coins, then ExitAnimation(true). Last level of the last
                // section: award chapterFinishReward, then ExitAnimation(false). Any other case:
                // return to the level list.
                if (CreateGameLevel.Instance.isLevelMax && !CreateGameLevel.Instance.isSectionMax && CreateGameLevel.Instance.isCurrent)
                {
                    CreateGameLevel.Instance.CreateLargeCoins(GameInitConfig.Instance.sectionFinishReward, false, () =>
                    {
                        CreateGameLevel.Instance.ExitAnimation(true);
                    });
                }
                else if (CreateGameLevel.Instance.isSectionMax && CreateGameLevel.Instance.isLevelMax && CreateGameLevel.Instance.isCurrent)
                {
                    CreateGameLevel.Instance.CreateLargeCoins(GameInitConfig.Instance.chapterFinishReward, false, () =>
                    {
                        CreateGameLevel.Instance.ExitAnimation(false);
                    });
                }
                else
                {
                    WordsManager.Instance.isLock = false;
                    // Input stays off until OnReturn invokes endCall, which turns it back on, so
                    // the player cannot interact during the transition.
                    UIEventSystem.EnableInput = false;
                    CreateGameLevel.Instance.OnReturn(endCall);
                }
            }
        }
    }

    /// <summary>
    /// Finishes a return to the level list. It restores the crossword area's scale and position and
    /// the hidden buttons, switches music, the title and the common UI to section mode, then
    /// deactivates this canvas and activates the level canvas.
    /// </summary>
    private void endCall()
    {
        UIEventSystem.EnableInput = true;
        bottleButton.SetActive(true);
        ShuffleCenterPostion.SetActive(true);
        CrosswordAreaImage.transform.localScale = Vector3.one;
        CrosswordAreaImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, CreateGameLevel.CrosswordAreaImagePositionY);
        Glb<SndMgr>.Inst.changeBgm("map", true, false, false);
        SetTitleText();
        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.startScene;
        CommonUIManager.Instance.EnterStatus(CommonUIStatus.Return);
        CommonUIManager.Instance.BgShowToTop(0.5f);
        LevelUIManager.Instance.mode = "Quit";
        GetComponent<PlayUIManager>().gameObject.SetActive(false);
        LevelUIManager.Instance.gameObject.SetActive(true);
    }
    private void SetTitleText()
    {
        CommonUIManager.Instance.titleText.SetMode(TitleMode.Section);
    }
    public void Hide()
    {
        PausedPanel.Instance.Show(false);
        Aux_BtnAni.grpOut("PausedButton", null);
    }

    public void Show()
    {
        // Stops any outgoing movement, and CGDoKill stops any running fades, before the move-in
        // starts. Otherwise a Hide still in progress would fight the new animation and leave the
        // panel partly transparent.
        UIMovement.GetInstance().UI_MyMoveOutStop(PausedPanel.Instance.Scaler);

        GameObject Scaler = PausedPanel.Instance.Scaler;
        GameObject BackGround = PausedPanel.Instance.transform.Find("BackGround").gameObject;

        CGDoKill(Scaler);
        CGDoKill(BackGround);

        UIMovement.GetInstance().UI_MyMoveIn(PausedPanel.Instance.Scaler);
        Aux_BtnAni.grpIn("PausedButton", null);
        PausedPanel.Instance.UIManager.mode = SettingMode.playScene;
    }

    public void CGDoKill(GameObject go)
    {
        // A GameObject without a CanvasGroup is left untouched. When one is present, alpha is
        // forced to 1 and every tween targeting the group is killed, so the object shows fully
        // opaque.
        CanvasGroup cg = go.GetComponent<CanvasGroup>();
        if (cg != null)
        {
            cg.alpha = 1;
            cg.DOKill();
        }
    }
    public void Hint_Shine()
    {
        // An inactive hint button gets no shine, and no material instances are created for it.
        if (!HintButtonBackGround.activeInHierarchy)
        {
            return;
        }
        Image[] images = HintButtonBackGround.GetComponentsInChildren<Image>();
        for (int i = 0; i < images.Length; i++)
        {
            // Each Image gets its own copy of the shine material, so the tweens of one image do
            // not affect the shared asset or the other images. ResetHintShine later drops these
            // copies.
            Material mat = Instantiate(Material_Shine);
            images[i].material = mat;
            mat.SetFloat("_ProcessValue", 2f);
            mat.SetFloat("_OverLight", 0f);
            // Timeline: _ProcessValue sweeps from 2 to -0.5 over 3s. From 0.5s, _OverLight rises
            // to 1 over 1s and falls back to 0 by 2.5s. At 3s it is forced to 0 again.
            mat.DOFloat(-0.5f, "_ProcessValue", 3f).OnComplete(() =>
            {
                mat.SetFloat("_OverLight", 0f);
            });
            this.delayCall(() =>
            {
                mat.DOFloat(1f, "_OverLight", 1f).OnComplete(() =>
                {
                    mat.DOFloat(0f, "_OverLight", 1f);
                });
            }, 0.5f);
        }
    }

    private void ResetHintShine()
    {
        Image[] images = HintButtonBackGround.GetComponentsInChildren<Image>();
        for (int i = 0; i < images.Length; i++)
        {
            // Clearing the material returns each Image to its default rendering, so a shine from
            // the previous round does not carry into the new one.
            images[i].material = null;
        }
    }
    private bool _hasInit;
    public void OnEnable()
    {
        if (!_hasInit) return;
        DoShow();
    }
    private void DoShow()
    {
        // The coroutine is stopped before it is started, so each entry runs only one copy of
        // WaitHintShine.
        WordsManager.Instance.StopCoroutine("WaitHintShine");
        WordsManager.Instance.StartCoroutine("WaitHintShine");
        isEsc = true;
        isWinStart = false;
        isWinEnd = false;
        CreateGameLevel.Instance.isButterflyShift = true;
        CommonUIManager.Instance.returnBtt.ReturnMode = ReturnMode.LevelMode;
        // Both panels jump to their off-screen start positions and then tween to their resting
        // places: the crossword area over 0.7s and the bottom bar, 140 units below rest, over
        // 0.3s.
        CrosswordAreaImage.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, CreateGameLevel.InitCrosswordAreaImagePositionY);
        bottomBorder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, bottomBorderPostionY - bottomBorderOffset);
        CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(CreateGameLevel.CrosswordAreaImagePositionY, duration + 0.4f).SetEase(AreaCurve).OnComplete(() =>
        {
            // The shade overlays appear only after the crossword area has landed, since that is
            // the slower of the two slides.
            ShadeUIManager.Instance.ShowNg();
            ShadeUIManager.Instance.ShowExtraWord();
            ShadeUIManager.Instance.ShowButterfly();
            ShadeUIManager.Instance.ShowStar();
        });
        CommonUIManager.Instance.BgShowToMiddle(duration);
        ShuffleButtonBackGround.SetActive(true);
        ResetHintShine();
        HintButtonBackGround.SetActive(true);

        ShuffleButtonBackGround.transform.localScale = Vector3.one;
        HintButtonBackGround.transform.localScale = Vector3.one;

        Debug.Log("<<<<<<< 清空选择缓存数据,这里用于规避玩家中途退出回到有相同单词的其他关卡时数据冲突");
        bottomBorder.GetComponent<RectTransform>().DOAnchorPosY(bottomBorderPostionY, duration).SetEase(bgCurve).OnComplete(() =>
        {
            // The bottle button and its animation appear only once the bottom bar has finished
            // sliding up.
            bottleButton.SetActive(true);
            bottle.Show();
        });

        RandomDisplay();
        SelWordRandomDisplay();
    }
    public void RandomDisplay()
    {
        List<GameObject> aniMap = GetComponent<CreateGameLevel>().aniMap;

        // Delayed by the slide duration so that squares start appearing while the bar comes into
        // view.
        Function.delayCall(() =>
        {
            StartCoroutine(RandomDisplay(aniMap));//随机显示
        }, duration);
    }
    public void SelWordRandomDisplay()
    {
        List<GameObject> aniWords = GetComponent<CreateGameLevel>().aniWords;
        Function.delayCall(() =>
        {
            StartCoroutine(RandomWordsDisplay(aniWords));//随机显示
        }, duration);
    }

    public void onDisableAni()
    {
        //底部下边条
        bottomBorder.GetComponent<RectTransform>().DOAnchorPosY(bottomBorderPostionY - bottomBorderOffset, duration).SetEase(bgHideCurve);
        //地图盘
        CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(CreateGameLevel.InitCrosswordAreaImagePositionY, duration + 0.4f).SetEase(AreaHideCurve);

        Aux_BtnAni.grpOut("PlayButton", null);

        onDisableAniMap();

        transform.Find("Root/SpinButton").gameObject.SetActive(false);
    }

    /// <summary>
    /// 关闭的时候单词消失动画
    /// </summary>
    public void onDisableAniMap()
    {
        // Each square gets a random delay of 0.1 to 0.3s. A throwaway tween counts a local float
        // to 1, and its completion starts that square's fade, so the squares vanish out of order.
        List<GameObject> aniList = GetComponent<CreateGameLevel>().aniMap;

        foreach (var item in aniList)
        {
            float timer = 0;
            float t = Random.Range(0.1f, 0.3f);
            DOTween.To(() => timer, x => timer = x, 1, t).OnComplete(() =>
            {
                onDisableAniMap(item);
            });
        }
        Picture[] squares = transform.Find("Root/ShuffleCenterPostion").GetComponentsInChildren<Picture>();
        foreach (var item in squares)
        {
            item.transform.GetComponent<Image>().DOFade(0, duration);
        }
        //蝴蝶
        GameLevel gameLevel = GetComponent<CreateGameLevel>().dataInfo;
        GameObject butterflyAni = GetComponent<CreateGameLevel>().butterflyAni;
        if (gameLevel.IsButterfly && butterflyAni != null)
        {
            SkeletonAnimation sa = butterflyAni.GetComponent<SkeletonAnimation>();
            // Plays the "tc" animation once on track 0, replacing what that track was doing, only
            // when the level has a butterfly and it has been spawned.
            sa.AnimationState.SetAnimation(0, "tc", false);
        }
    }

    /// <summary>
    /// 关闭的时候单词消失动画
    /// </summary>
    public Tween onDisableAniMap(GameObject go)
    {
        Tween tween = null;
        // The background always fades. StarMap squares also fade their Word image instead of
        // shrinking it. Non-empty normal squares grow the letter to 1.3 and then shrink it to 0,
        // each half taking squareDuration/2.
        tween = go.GetComponent<Square>().GetComponent<Image>().DOFade(0, squareDuration).SetEase(AreaHideCurve);
        if (go.GetComponent<Square>().SquareBgColor == "StarMap")
        {
            tween = go.transform.Find("Word").GetComponent<Image>().DOFade(0, squareDuration).SetEase(AreaHideCurve);
        }
        if (go.GetComponent<Square>().word != "WordEmpty" && go.GetComponent<Square>().SquareBgColor != "StarMap")
        {
            GameObject word = go.transform.Find("Word").gameObject;
            word.transform.DOScale(1.3f, squareDuration / 2).OnComplete(() =>
            {
                tween = word.transform.DOScale(0, squareDuration / 2);
            });
        }

        // The returned tween is the background or Word fade. The shrink tween is created later,
        // inside the callback, so the caller never receives it.
        return tween;
    }

    /// <summary>
    /// 星级地图跳动,目前没有用到
    /// </summary>
    IEnumerator starMapJump(Dictionary<int, GameObject> Collection)
    {
        foreach (var key in Collection.Keys)
        {
            Square square = Collection[key].GetComponent<Square>();
            Transform word = Collection[key].GetComponent<Square>().transform.Find("Word");
            // Hint squares show at half opacity here. Each square waits 0.15s before it settles
            // back to scale 1, so the squares pop one after another.
            square.alpha = Collection[key].GetComponent<Square>().isHint ? 0.5f : 1;
            square.ExcuteWordAlpha();
            Vector3 pos = word.GetComponent<RectTransform>().anchoredPosition;
            word.GetComponent<RectTransform>().DOAnchorPosY(pos.y + 80 * m_Scale * 0.5f, time * 2).SetEase(PingPongCurve);
            word.transform.DOScale(1.3f, time * 0.5f).SetEase(Ease.OutExpo);
            yield return new WaitForSeconds(time * 0.5f);
            word.transform.DOScale(1f, time * 0.6f).SetEase(Ease.OutBack);
        }
    }

    public void mapJump(GameObject go)
    {
        Square square = go.GetComponent<Square>();
        Transform word = go.GetComponent<Square>().transform.Find("Word");
        // Hint letters are dimmed to 0.2 alpha. The letter then rises 40 units (80 * 1 * 0.5)
        // along PingPongCurve over 0.6s and grows to 1.3; the caller scales it back.
        square.alpha = go.GetComponent<Square>().isHint ? 0.2f : 1;
        square.ExcuteWordAlpha();
        Vector3 pos = word.GetComponent<RectTransform>().anchoredPosition;
        word.GetComponent<RectTransform>().DOAnchorPosY(pos.y + 80 * m_Scale * 0.5f, time * 2).SetEase(PingPongCurve);
        word.transform.DOScale(1.3f, time * 0.5f).SetEase(Ease.OutExpo);
    }

    IEnumerator RandomDisplay(List<GameObject> Collection)
    {
        // Collection is CreateGameLevel's own aniMap list and is emptied one entry per step. The
        // copy taken here is written back to aniMap at the end, so the field holds all squares
        // again only once the reveal has finished.
        List<GameObject> allSquares = new List<GameObject>(Collection);

        while (Collection.Count > 0)
        {
            // Picking a random remaining index and removing it reveals every square exactly once,
            // in shuffled order.
            int index = Random.Range(0, Collection.Count);
            if (Collection[index].GetComponent<Square>().isHint)
            {
                CreateGameLevel.Instance.HintWordAnimation(Collection[index].GetComponent<Square>().gameObject);
            }

            float alpha = 0;
            float bgAlpha = 0;
            if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Easter)
            {
                alpha = Collection[index].GetComponent<Square>().isHint ? 0.2f : 1;
                bgAlpha = 1;
            }
            else
            {
                alpha = Collection[index].GetComponent<Square>().isHint ? 0.2f : 1;
                bgAlpha = 1;
            }
            Collection[index].GetComponent<Square>().GetComponent<Image>().DOFade(bgAlpha, squareDuration);
            // Squares tagged "Star" keep their Word image unfaded. Empty squares and StarMap
            // squares are faded but skip the jump.
            if (Collection[index].GetComponent<Square>().SquareBgColor != "Star")
            {
                Collection[index].GetComponent<Square>().transform.Find("Word").GetComponent<Image>().DOFade(alpha, squareDuration);
            }
            if (Collection[index].GetComponent<Square>().word != "WordEmpty" && Collection[index].GetComponent<Square>().SquareBgColor != "StarMap")
            {
                mapJump(Collection[index].gameObject);
            }

            if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Easter)
            {
                Collection[index].GetComponent<Square>().alpha = 1;
                if (Collection[index].GetComponent<Square>().SquareBgColor == "Word")
                {
                    Collection[index].GetComponent<Square>().bgAlpha = 1;
                }
                else
                {
                    Collection[index].GetComponent<Square>().bgAlpha = 1;
                }
            }
            else
            {
                Collection[index].GetComponent<Square>().alpha = 1;
                Collection[index].GetComponent<Square>().bgAlpha = 1;
            }

            yield return new WaitForSeconds(mapWaitTimer);
            // Settles the letter from mapJump's 1.3 back to 1 after a short pause, which gives the
            // pop effect.
            Collection[index].transform.Find("Word").DOScale(1f, time * 0.6f).SetEase(Ease.OutBack);
            Collection.RemoveAt(index);
        }

        this.GetComponent<CreateGameLevel>().aniMap = allSquares;
    }

    IEnumerator RandomWordsDisplay(List<GameObject> Collection)
    {
        // Tiles shrink by 0.05 for every word beyond three. For example, 3 tiles give 1.0, 5 give
        // 0.9 and 7 give 0.8. The count is taken before the loop removes entries.
        float size = 1 - (Collection.Count - 3) * 0.05f;
        List<GameObject> allWords = new List<GameObject>(Collection);

        while (Collection.Count > 0)
        {
            int index = Random.Range(0, Collection.Count);

            float bgAlpha = 1;

            Collection[index].GetComponent<Image>().DOFade(bgAlpha, squareDuration);

            wordJump(Collection[index].gameObject);

            Collection[index].GetComponent<Picture>().alpha = 1;

            yield return new WaitForSeconds(mapWaitTimer);
            // The tile settles to the shared size instead of to 1, which undoes the 1.3 times
            // growth from wordJump.
            Collection[index].transform.DOScale(size, time * 0.6f).SetEase(Ease.OutBack);
            Collection.RemoveAt(index);
        }

        this.GetComponent<CreateGameLevel>().aniWords = allWords;
    }
    private void wordJump(GameObject go)
    {
        // Scales relative to the tile's current scale, so a tile already at 0.9 grows to 1.17
        // instead of 1.3.
        float size = go.transform.localScale.x;
        Picture picture = go.GetComponent<Picture>();
        Vector3 pos = go.GetComponent<RectTransform>().anchoredPosition;
        picture.GetComponent<RectTransform>().DOAnchorPosY(pos.y + 80 * m_Scale * 0.5f, time * 2).SetEase(PingPongCurve);
        picture.transform.DOScale(1.3f * size, time * 0.5f).SetEase(Ease.OutExpo);
    }
    /// <summary>
    /// 按钮按下显示
    /// </summary>
    public void OnButtonDown()
    {

        if (ShuffleImage == null)
        {
            // Looked up on first press and cached. The darker (200,200,200) tint marks the shuffle
            // button as pressed, and OnButtonUp restores white.
            ShuffleImage = transform.Find("Root/bottomBorder").Find("ShuffleButtonBackGround").Find("ShuffleImage").gameObject;
        }
        ShuffleImage.GetComponent<Image>().color = new Color32(200, 200, 200, 255);
    }

    /// <summary>
    /// 按钮弹起显示
    /// </summary>
    public void OnButtonUp()
    {

        if (ShuffleImage == null)
        {
            ShuffleImage = transform.Find("Root/bottomBorder").Find("ShuffleButtonBackGround").Find("ShuffleImage").gameObject;
        }
        ShuffleImage.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
    }

    public void OnTimeCountClick()
    {
        AnnouncemeUIManager.Instance.Show(true);
    }
}
