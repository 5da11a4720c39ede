/*
 * Runs one timed round of a game that pairs two pictures with a word, then shows the results. Show
 * activates the panel, sets up the pause-menu buttons and calls ReadyAndBegin. ReadyAndBegin plays
 * the ready tip and waits until the word source loaded in Start exists, then Begin. Begin starts
 * the timer, slides in the bottom parts and shows the first picture pair, or the fixed guide word
 * while the guide is unfinished. Pass and CreateConent move to the next word, and the timer's
 * timeout leads to the result panel. Throughout, the global UIEventSystem.EnableInput flag is
 * turned off while animations run and turned back on when they end.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 连词成画视觉控制类
/// </summary>
public class PingWordPanel : MonoBehaviour
{
    private const string ASSET_PATH = "Prefab/Canvas/PingWordPanel";

    private static PingWordPanel _instance;
    /// <summary>
    /// Loads and creates the prefab from Resources on first access and leaves it inactive until
    /// Show. Exit destroys the object, so a later access after that loads a new copy.
    /// </summary>
    public static PingWordPanel Instance
    {
        get
        {
            if (_instance == null)
                if (_instance == null)
                {
                    _instance = Instantiate(Resources.Load<PingWordPanel>(ASSET_PATH));
                    _instance.gameObject.SetActive(false);
                }
            return _instance;
        }
    }

    /// <summary>
    /// Coroutine version of Instance that loads through AsynResourceLoader so callers can yield on
    /// it. The null check inside the callback covers Instance having created the panel while the
    /// load was pending, and wait is cleared in both cases so the loop below ends.
    /// </summary>
    public static IEnumerator AsyPreLoad()
    {
        if (_instance == null)
        {
            bool wait = true;
            AsynResourceLoader.Instance.Load<PingWordPanel>(ASSET_PATH, (obj) =>
            {
                if (_instance == null)
                {
                    _instance = Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });
            while (wait)
            {
                yield return null;
            }
        }
	}

    public RectTransform topRoot;
    public BaseTimerBar timeBar;
    public PingWordPictureGroup pictureGroup;
    public PingWordContent wordContent;
    public PingWordCountShow countShow;
    public PingWordReadyTip readyTip;
    public PingWordResultPanel resultPanel;
    public RectTransform dibanRt;
    /// <summary>
    /// dibanOutX and dibanInX are the anchored X positions of dibanRt when hidden and when shown.
    /// ReadyAndBegin snaps it to dibanOutX, and the in and out animations tween between the two
    /// over 0.3 s with dibanShowCure.
    /// </summary>
    public float dibanOutX;
    public float dibanInX;
    public AnimationCurve dibanShowCure;

    [Header("顶部显示时的坐标位置")]
    public float topShowPosY = -204;

    public bool debugTimeBar;
    public bool debugShowReadyTip;
    public bool debug;

    /// <summary>
    /// Stays null until DoAsyLoad has loaded LinkPictureWordConfig. WaitUtilFinishLoadWords polls
    /// this field, so Begin cannot run before a word can be drawn.
    /// </summary>
    private LinkWordCreator _wordCreator;

    [Tooltip("引导延时")]
    float guidDelayTime = 1.0f;
    [Tooltip("第几个活动的引导?")]
    int guiIndex = 2;

    /// <summary>
    /// Used only while PingWordData.Data.finishGuid is false. Its comination gives the two sprites
    /// and the answer name, and wordStr gives the letters.
    /// </summary>
    public PingWordGuidDomain guidWord = new PingWordGuidDomain();


    #region 生命周期

    /// <summary>
    /// Hides every sub-view so nothing appears before Begin runs, and gives resultPanel a reference
    /// back to this panel.
    /// </summary>
    private void Awake()
    {
        topRoot.gameObject.SetActive(false);
        timeBar.gameObject.SetActive(false);
        dibanRt.gameObject.SetActive(false);
        wordContent.gameObject.SetActive(false);
        readyTip.gameObject.SetActive(false);
        resultPanel.gameObject.SetActive(false);
        resultPanel.panel = this;
    }

    void Start()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
        // Start runs only once the object is first active. Instance leaves it inactive, so the
        // word loading starts when Show activates the panel and overlaps the ready tip.
        StartCoroutine(DoAsyLoad());
    }

    private void OnEnable()
    {
        // Fades out the shared background objects while the panel is active. OnDisable fades them
        // back in, and that includes the SetActive(false) that Exit calls.
        CommonUIBgObjManager.Instance.PieFadeOut();
        CommonUIBgObjManager.Instance.RobFadeOut();
    }

    private void OnDisable()
    {
        CommonUIBgObjManager.Instance.PieFadeIn();
        CommonUIBgObjManager.Instance.RobFadeIn();
    }

    private IEnumerator DoAsyLoad()
    {
        yield return LinkPictureWordConfig.AsyPreLoad();
        _wordCreator = new LinkWordCreator();
        _wordCreator.Init();
    }
    #endregion

    #region 主逻辑

    /// <summary>
    /// Stops coroutines and pending Invoke calls and blocks input. It then waits 0.3 s, matching
    /// the FadeOutTop move, before it restores the map music, turns input back on, runs onFinish
    /// and destroys the panel.
    /// </summary>
    public void Exit(System.Action onFinish = null)
    {
        StopAllCoroutines();
        CancelInvoke();
        UIEventSystem.EnableInput = false;

        FadeOutTop();
        timeBar.Stop();
        this.delayCall(() =>
        {
            Glb<SndMgr>.Inst.changeBgm("map", true, false, false);
            UIEventSystem.EnableInput = true;
            if (onFinish != null)
                onFinish();
            CommonUIManager.Instance.setBtt.ShowSetIcon();
            this.gameObject.SetActive(false);
            Destroy(this.gameObject);
        }, 0.3f);
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void Show()
    {
        // Besides starting the round, this sets the pause menu's quit, close and home buttons to
        // call this panel's handlers.
        SDKBridge.GetInstance().Analytic(AnalyticConstant.VIEW_EXTRA_GAME_MATCH_WORD);

        gameObject.SetActive(true);
        ReadyAndBegin();
        //底部面板
        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.playScene;
        CommonUIManager.Instance.EnterStatus(CommonUIStatus.Setting);

        //顶部菜单
        PausedUIManager uiManager = PausedPanel.Instance.UIManager;
        uiManager.exitBttProxy = OnSetPanelQuit;
        uiManager.closeBttProxy = OnSetPanelClose;
        uiManager.homeBttProxy = OnSetPanelHome;
        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.playScene;
        CommonUIManager.Instance.EnterStatus(CommonUIStatus.Setting);
        CommonUIManager.Instance.setBtt.ShowPauseIcon();


    }

    /// <summary>
    /// Puts the layout back to its state before a round: top area hidden, diban snapped to
    /// dibanOutX and word content animated out. FinishPlayOne and SaveData run here, when the round
    /// starts, not when it ends.
    /// </summary>
    public void ReadyAndBegin()
    {
        topRoot.gameObject.SetActive(false);
        var pos = dibanRt.anchoredPosition;
        pos.x = dibanOutX;
        dibanRt.anchoredPosition = pos;

        wordContent.ShowOutAni(false);

        PingWordDao.FinishPlayOne();
        PingWordDao.SaveData();
        countShow.Clear();
        ShowReadyTip(() =>
        {
            Begin();
        });
    }

    void Begin()
    {
        Glb<SndMgr>.Inst.changeBgm("event", true, true, false);
        countShow.Clear();
        ShowDibanAndWordInAni();
        FadeInTop();
        timeBar.Show();
        timeBar.Begin(OnTimeOut);
        pictureGroup.HideImages();

        //显示图片
        this.delayCall(() =>
        {
            // Runs 0.3 s after Begin, while the diban and word area slide in. While the guide is
            // unfinished and guidWord has a combination, that fixed word is shown instead of a
            // drawn one. GuidDelayShow is restarted whether or not it has one.
            if (!PingWordData.Data.finishGuid)
            {
                if (guidWord.comination != null)
                {
                    // Splits the upper-cased wordStr into one-character strings, so "CAT" becomes
                    // "C", "A", "T". These go to wordContent.Create as its second argument.
                    List<string> letters = new List<string>();
                    string word = guidWord.wordStr.ToUpper();
                    for (int i = 0; i < word.Length; i++)
                    {
                        letters.Add(word.Substring(i, 1));
                    }
                    pictureGroup.Show(guidWord.comination.sprites[0], guidWord.comination.sprites[1]);
                    pictureGroup.ShowAni();
                    this.delayCall(() =>
                    {
                        UIEventSystem.EnableInput = true;
                    }, 0.2f);
                    wordContent.Create(guidWord.comination.name.ToUpper(), letters);
                }
                else
                {
                    CreateConent();
                }

                //延迟显示引导
                StopCoroutine("GuidDelayShow");
                StartCoroutine("GuidDelayShow");
            }
            else
            {
                CreateConent();
            }
        }, 0.3f);
    }

    /// <summary>
    /// After guidDelayTime, checks every frame until UIFloatPanel is missing or active. It then
    /// shows guide guiIndex and marks the guide finished, so later rounds skip the guide word.
    /// </summary>
    IEnumerator GuidDelayShow()
    {
        yield return new WaitForSeconds(guidDelayTime);
        while (true)
        {
            if (UIFloatPanel.Instance == null || UIFloatPanel.Instance.gameObject.activeSelf)
            {
                EventGuidPanel.Instance.ShowGuid(guiIndex);
                PingWordDao.FinishGuid();
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// The diban slides in over 0.3 s, and the word content starts its own in animation 0.1 s
    /// later.
    /// </summary>
    void ShowDibanAndWordInAni()
    {
        dibanRt.gameObject.SetActive(true);
        dibanRt.DOAnchorPosX(dibanInX, 0.3f).SetEase(dibanShowCure);

        this.delayCall(() =>
        {
            wordContent.gameObject.SetActive(true);
            wordContent.ShowInAni();
        }, 0.1f);

    }

    /// <summary>
    /// Reverses ShowDibanAndWordInAni. The images hide at once and the words animate out. After 0.1
    /// s the diban slides out and deactivates when its tween ends, and the word content is
    /// deactivated at 0.3 s.
    /// </summary>
    void ShowDibanAndWordOutAni()
    {
        pictureGroup.HideImages();
        wordContent.ShowOutAni(true);

        this.delayCall(() =>
        {
            dibanRt.DOAnchorPosX(dibanOutX, 0.3f).SetEase(dibanShowCure).OnComplete(() =>
            {
                dibanRt.gameObject.SetActive(false);
            });
        }, 0.1f);


        this.delayCall(() =>
        {
            wordContent.gameObject.SetActive(false);
            //我也不想加，不加会闪
        }, 0.3f);



    }

    public void Pass()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        UIEventSystem.EnableInput = false;
        //看几个图片
        float waitTime = wordContent.Word.Length * 0.6f * 0.1f;


        //图片飞行
        this.delayCall(() =>
        {
            pictureGroup.OutAni();
        }, waitTime);

        //单词飞行
        wordContent.ShowPassAni(() =>
        {
            UIEventSystem.EnableInput = true;
            CreateConent();
        });
    }

    /// <summary>
    /// Blocks input and draws the next word from _wordCreator. If the pictures already count as
    /// out, the new pair flies in at once. Otherwise the old pair flies out first and the new one
    /// follows 1 s later. In both cases input returns 0.2 s after the new pair starts animating.
    /// </summary>
    public void CreateConent()
    {
        UIEventSystem.EnableInput = false;
        LinkPictureCombinationDomain word = _wordCreator.GetOneWord();

        if (pictureGroup.IsOut())
        {
            pictureGroup.Show(word.sprites[0], word.sprites[1]);
            pictureGroup.ShowAni();
            this.delayCall(() =>
            {
                UIEventSystem.EnableInput = true;
            }, 0.2f);
            wordContent.Create(word.name.ToUpper());
        }
        else
        {
            pictureGroup.OutAni();
            this.delayCall(() =>
            {
                pictureGroup.Show(word.sprites[0], word.sprites[1]);
                pictureGroup.ShowAni();
                wordContent.Create(word.name.ToUpper());
                this.delayCall(() =>
                {
                    UIEventSystem.EnableInput = true;
                }, 0.2f);
            }, 1f);
        }
    }

    void OnTimeOut()
    {
        StartCoroutine(WaitUntilCloseTip());
    }

    /// <summary>
    /// Waits until no word is flying, plus one frame, so a final answer can finish before the round
    /// ends. It then flies the pictures out, pauses 0.4 s, slides the bottom parts out, hides the
    /// timer and shows the results.
    /// </summary>
    IEnumerator WaitUntilCloseTip()
    {
        UIEventSystem.EnableInput = false;
        while (wordContent.controller.FlyingWord)
        {
            yield return null;
        }
        yield return null;
        Debug.Log("游戏结束");
        pictureGroup.OutAni();
        yield return new WaitForSeconds(0.4f);
        ShowDibanAndWordOutAni();
        timeBar.Hide();
        UIEventSystem.EnableInput = true;

        resultPanel.Show();
    }

    private void OnSetPanelQuit(PausedUIManager uiManager)
    {
        Exit(ExtraPlayPanel.Instance.quiteAction);
    }

    private void OnSetPanelHome(PausedUIManager uiManager)
    {
        Exit(ExtraPlayPanel.Instance.homeAction);
    }

    /// <summary>
    /// Closing the pause menu changes nothing here, so the round simply continues.
    /// </summary>
    private void OnSetPanelClose(PausedUIManager uiManager)
    {
    }

    /// <summary>
    /// Calls onFinish only after the tip's countdown ends and _wordCreator exists, whichever comes
    /// later.
    /// </summary>
    void ShowReadyTip(System.Action onFinish)
    {
        readyTip.gameObject.SetActive(true);
        readyTip.Ready(() =>
        {
            StartCoroutine(WaitUtilFinishLoadWords(onFinish));
        });
    }

    private IEnumerator WaitUtilFinishLoadWords(System.Action onFinish)
    {
        while (_wordCreator == null)
        {
            yield return null;
        }

        if (onFinish != null)
            onFinish();
    }
    #endregion

    /// <summary>
    /// Moves the shared background to topShowPosY over 0.3 s and turns topRoot on once that move
    /// ends. FadeOutTop hides topRoot at once and moves the background back to the top.
    /// </summary>
    void FadeInTop()
    {
        this.delayCall(() =>
        {
            topRoot.gameObject.SetActive(true);
        }, 0.3f);

        CommonUIManager.Instance.BgShowMove(0.3f, false, topShowPosY, null);
    }

    void FadeOutTop()
    {
        topRoot.gameObject.SetActive(false);
        CommonUIManager.Instance.BgShowToTop(0.3f);
    }


    /// <summary>
    /// Inspector toggles that each clear themselves, so they act once. debugTimeBar toggles the
    /// timer, debugShowReadyTip toggles the diban and word animations, and debug calls Show.
    /// </summary>
    void Update()
    {
        if (debugTimeBar)
        {
            debugTimeBar = false;
            if (timeBar.gameObject.activeSelf)
                timeBar.Hide();
            else
                timeBar.Show();
        }

        if (debugShowReadyTip)
        {
            debugShowReadyTip = false;
            if (dibanRt.gameObject.activeSelf)
                ShowDibanAndWordOutAni();
            else
                ShowDibanAndWordInAni();
        }

        if (debug)
        {
            debug = false;
            Show();
        }
    }
}

//引导字符串的类
[System.Serializable]
public class PingWordGuidDomain
{
    public LinkPictureCombinationDomain comination;
    public string wordStr;
}
