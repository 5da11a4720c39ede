/*
 * Runs a timed round of linking pictures to words. It loads its own prefab as a singleton, shows a
 * ready tip, starts the time bar, fills the content panel with picture-word combinations, and
 * opens the result panel when time runs out. While the guide is unfinished, the round uses
 * guidCombinations in txtOrder order and then shows the guide; otherwise it draws 2 to 4 random
 * words from LinkWordCreator. Right and error tips hide the current content, create the next set
 * while the timer still runs, and raise _showTip so that the time-out path waits for them. Exit
 * restores music, input and the common UI, then destroys the panel.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 连线图片匹配单词界面
/// </summary>
public class LinkPictureWordPanel : MonoBehaviour
{
    private const string ASSET_PATH = "Prefab/Canvas/LinkPictureWordPanel";
    /// <summary>
    /// Once Exit destroys the panel, this compares equal to null as any destroyed Unity object
    /// does, so the next access loads a fresh panel.
    /// </summary>
    private static LinkPictureWordPanel _instance;

    private const string PASS_SOUND = "Event_level_pass";
    private const string WRONG_SOUND = "Event_lined_wrong";
    
    private LinkWordCreator _wordCreator;
    /// <summary>
    /// True while a right or error tip is on screen; WaitUntilCloseTip holds the result panel back
    /// until it turns false.
    /// </summary>
    private bool _showTip;
    #region staic

    /// <summary>
    /// Uses a panel already in the scene if one exists; otherwise it instantiates the Resources
    /// prefab and leaves it inactive until Show.
    /// </summary>
    public static LinkPictureWordPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LinkPictureWordPanel>();
                if (_instance == null)
                {
                    _instance = Instantiate(Resources.Load<LinkPictureWordPanel>(ASSET_PATH));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// The callback checks _instance again because Instance may have created a panel while the load
    /// was pending. The coroutine polls the wait flag each frame until the callback has run.
    /// </summary>
    public static IEnumerator AsyPreLoad()
    {
        if (_instance==null)
        {
            bool wait = true;
            AsynResourceLoader.Instance.Load<LinkPictureWordPanel>(ASSET_PATH, (obj) =>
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
    #endregion //静态
    [Header("准备提示")]
    public GameObject readyTip;
    public GameObject readyTipScaler;

    public GameObject rightTip;
    public GameObject rightTipScaler;

    public GameObject errorTip;
    public GameObject errorTipScaler;
    
    public LinkWordResultPanel resultPanel;

    [Header("顶部显示时的坐标位置")]
    public float topShowPosY = -204;
    public RectTransform topRoot;
    public LinkTimeBar timeBar;
    public LinkContentPanel contenPanel;

    private int _totalWordCount;
    [TooltipAttribute("引导延时")]
    public float guidDelayTime = 1f;
    [TooltipAttribute("第几个活动的引导?")]
    public int guiIndex = 1;

    public List<LinkWordGuidDomain> guidCombinations= new List<LinkWordGuidDomain>();
    void Awake()
    {
        readyTip.SetActive(false);
        rightTip.SetActive(false);
        errorTip.SetActive(false);
        topRoot.gameObject.SetActive(false);
        timeBar.gameObject.SetActive(false);

        resultPanel.panel = this;
        resultPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The word creator is built only after the config preload finishes. Until then _wordCreator is
    /// null, and WaitUtilFinishLoadWords holds the round back.
    /// </summary>
    void Start()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
        StartCoroutine(DoAsyLoad());
    }

    private void OnEnable()
    {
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

    public int TotalWordCount { get { return _totalWordCount; } }

    #region 进出
    
    /// <summary>
    /// Input stays disabled for the 0.3 s delay while the top bar and background move. onFinish
    /// runs before the panel is deactivated and destroyed.
    /// </summary>
    public void Exit(Action onFinish=null)
    {
        CancelInvoke();
        UIEventSystem.EnableInput = false;
        FadeOutTop();
        timeBar.Stop();
        Common_Expand.delayCall(this, () =>
        {
            Glb<SndMgr>.Inst.changeBgm("map", true, false, false);
            UIEventSystem.EnableInput = true;
            if (onFinish != null)
            {
                onFinish();
            }
            CommonUIManager.Instance.setBtt.ShowSetIcon();
            gameObject.SetActive(false);
            Destroy(gameObject);
        },0.3f);
    }

    /// <summary>
    /// Hooks the pause panel's exit and home buttons to Exit, passing the matching ExtraPlayPanel
    /// actions, so leaving from the pause menu tears this panel down.
    /// </summary>
    public void Show()
    {
        SDKBridge.GetInstance().Analytic(AnalyticConstant.VIEW_EXTRA_GAME_LINK_IMAGE);
        gameObject.SetActive(true);
        ReadyAndBegin();
        var uiManager = CommonUIManager.Instance;
        uiManager.setBtt.SettingMode = SettingMode.playScene;
        uiManager.EnterStatus(CommonUIStatus.Setting);
        var setManager = PausedPanel.Instance.UIManager;
        setManager.exitBttProxy = OnSetPanelQuit;
        setManager.closeBttProxy = OnSetPanelClose;
        setManager.homeBttProxy = OnSetPanelHome;
        uiManager.setBtt.SettingMode = SettingMode.playScene;
        uiManager.EnterStatus(CommonUIStatus.Setting);
        uiManager.setBtt.ShowPauseIcon();
    }
    
    #endregion //进出

    /// <summary>
    /// Records one play and saves it before the ready tip appears, so the play is counted as soon
    /// as the round starts. Begin runs only after the tip closes.
    /// </summary>
    public void ReadyAndBegin()
    {
        topRoot.gameObject.SetActive(false);
        LinkPictureWordDao.FinishPlayOne();
        LinkPictureWordDao.SaveData();
        contenPanel.ShowOutAni();
        ShowReadyTip(Begin);
    }

    /// <summary>
    /// Resets the correct-link count and restarts the timer, whose expiry leads to OnTimeOut.
    /// </summary>
    private void Begin()
    {
        Glb<SndMgr>.Inst.changeBgm("event", true, true, false);
        _totalWordCount = 0;
        FadeInTop();
        timeBar.Show();
        timeBar.Begin(OnTimeOut);
        if (!LinkPictureWordData.Data.finishGuid)
        {
            //添加引导索引
            if (guidCombinations.Count>0)
            {
                // Each guide combination is registered with the word creator before the ordered
                // list is built.
                for (int i = 0; i < guidCombinations.Count; i++)
                {
                    _wordCreator.AddSelectWord(guidCombinations[i].combination);
                }

                //按txtOrder排序
                List<LinkWordGuidDomain> guidSortList= new List<LinkWordGuidDomain>();

                // Insertion sort by txtOrder. Each item goes before the first entry with a larger
                // order, or at the end if there is none, so items with equal orders keep their
                // list order. Orders 2, 1, 2 become 1, 2, 2, with the two 2s in their original
                // order.
                for (int i = 0; i < guidCombinations.Count; i++)
                {
                    var current = guidCombinations[i];
                    int j = 0;
                    for (; j < guidSortList.Count; j++)
                    {
                        if (current.txtOrder < guidSortList[j].txtOrder)
                        {
                            guidSortList.Insert(j,current);
                            break;
                        }
                    }
                    if (j == guidSortList.Count)
                    {
                        guidSortList.Add(current);
                    }
                }
                List<LinkPictureCombinationDomain> comSortList= new List<LinkPictureCombinationDomain>();
                List<string> debugName = new List<string>(); //用于debug
                for (int i = 0; i < guidSortList.Count; i++)
                {
                    debugName.Add(guidSortList[i].combination.name);
                    comSortList.Add(guidSortList[i].combination);
                }
                contenPanel.Create(comSortList,debugName);
                contenPanel.ShowInAni();
            }
            else
            {
                CreateConent();
            }
            // Started by name so that the string form of StopCoroutine above can cancel an earlier
            // guide wait before a new one begins.
            StopCoroutine("GuidDelayShow");
            StartCoroutine("GuidDelayShow");
        }
        else
        {
            CreateConent();
        }
        
    }

    /// <summary>
    /// After guidDelayTime, polls each frame until UIFloatPanel is absent or inactive. It then
    /// shows guide guiIndex and records the guide as finished, so later rounds take the
    /// random-content branch.
    /// </summary>
    private IEnumerator GuidDelayShow()
    {
        yield return  new WaitForSeconds(guidDelayTime);
        //延时--》等UIFloatPanel关掉以后再显示
        while (true)
        {
            if (UIFloatPanel.Instance == null || !UIFloatPanel.Instance.gameObject.activeSelf)
            {
                EventGuidPanel.Instance.ShowGuid(guiIndex);
                LinkPictureWordDao.FinishGuid();
                break;
            }
            yield return null;
        }
    }

    public void CreateConent()
    {
        // The integer Random.Range excludes its upper bound, so each set has 2, 3 or 4 words.
        var wordCount = UnityEngine.Random.Range(2, 5);
        var list = _wordCreator.GetList(wordCount);
        contenPanel.Create(list);
        contenPanel.ShowInAni();
    }

    private void OnTimeOut()
    {
        StartCoroutine(WaitUntilCloseTip());
    }

    /// <summary>
    /// Waits at least one frame, then until no tip is showing, so a tip raised at the last moment
    /// finishes before the result panel opens.
    /// </summary>
    IEnumerator WaitUntilCloseTip()
    {
        yield return null;
        while (_showTip)
        {
            yield return null;
        }
        
        Debug.Log("游戏结束");
        contenPanel.ShowOutAni();
        timeBar.Hide();
        resultPanel.Show();
    }

    /// <summary>
    /// Callers increment this on each correct link; Begin resets it, and TotalWordCount exposes it.
    /// </summary>
    public void AddCorrectLinkCount()
    {
        _totalWordCount++;
    }

    #region 提示

    /// <summary>
    /// The tip spends 0.6 s on screen and 0.3 s moving out, 0.9 s in all, before onFinish runs and
    /// _showTip clears. New content is created only while the time bar is active, so no set appears
    /// after time-out.
    /// </summary>
    public void ShowRightTip(Action onFinish=null)
    {
        _showTip = true;
        rightTip.gameObject.SetActive(true);
        MonoSingleton<LevelSounds>.Instance.PlayAudio(PASS_SOUND);
        UIMovement.GetInstance().UI_MyMoveIn(rightTipScaler);
        contenPanel.ShowOutAni();
        Common_Expand.delayCall(this, () =>
        {
            if (timeBar.Active)
            {
                CreateConent();
            }
            UIMovement.GetInstance().UI_MyMoveOut(rightTipScaler);
            Common_Expand.delayCall(this, () =>
            {
                rightTip.SetActive(false);
                if (onFinish != null)
                {
                    onFinish();
                }
                _showTip = false;
            }, 0.3f);
        },0.6f);
    }

    /// <summary>
    /// Uses the same timing and content refresh as ShowRightTip, with the error visuals and sound.
    /// </summary>
    public void ShowErrorTip(Action onFinish=null)
    {
        _showTip = true;
        errorTip.gameObject.SetActive(true);
        MonoSingleton<LevelSounds>.Instance.PlayAudio(WRONG_SOUND);
        UIMovement.GetInstance().UI_MyMoveIn(errorTipScaler);
        contenPanel.ShowOutAni();
        Common_Expand.delayCall(this, () =>
        {
            if (timeBar.Active)
            {
                CreateConent();
            }
            UIMovement.GetInstance().UI_MyMoveOut(errorTipScaler);
            Common_Expand.delayCall(this, () =>
            {
                errorTip.SetActive(false);
                if (onFinish != null)
                {
                    onFinish();
                }
                _showTip = false;
            }, 0.3f);
        },0.6f);
    }

    private void OnSetPanelQuit(PausedUIManager uiManager)
    {
        Exit(ExtraPlayPanel.Instance.quiteAction);
    }
    
    private void OnSetPanelHome(PausedUIManager uiManager)
    {
        Exit(ExtraPlayPanel.Instance.homeAction);
    }

    private void OnSetPanelClose(PausedUIManager uiManager)
    {
        
    }

    #endregion //提示

    #region 准备遮罩

    /// <summary>
    /// The tip stays up for at least 3 s and then until the word creator exists. It closes 0.3 s
    /// after moving out, and only then calls onFinish.
    /// </summary>
    private void ShowReadyTip(Action onFinish)
    {
        readyTip.SetActive(true);
        UIMovement.GetInstance().UI_MyMoveIn(readyTipScaler);
        Common_Expand.delayCall(this, () =>
        {
            StartCoroutine(WaitUtilFinishLoadWords(onFinish));
        }, 3f);
    }
    
    IEnumerator WaitUtilFinishLoadWords(Action onFinish)
    {
        while (_wordCreator==null)
        {
            yield return null;
        }
        UIMovement.GetInstance().UI_MyMoveOut(readyTipScaler);
        Common_Expand.delayCall(this, () =>
        {
            readyTip.SetActive(false);
            if (onFinish != null)
            {
                onFinish();
            }
        }, 0.3f);

    }

    #endregion

    #region 顶部bar

    /// <summary>
    /// The top root appears after 0.3 s, the same time the background takes to move to topShowPosY.
    /// </summary>
    private void FadeInTop()
    {
        Common_Expand.delayCall(this, () =>
        {
            topRoot.gameObject.SetActive(true);
        }, 0.3f);
        CommonUIManager.Instance.BgShowMove(0.3f,false,topShowPosY);
    }

    /// <summary>
    /// Hides the top bar at once and moves the background back over 0.3 s.
    /// </summary>
    private void FadeOutTop()
    {
        topRoot.gameObject.SetActive(false);
        CommonUIManager.Instance.BgShowToTop(0.3f);
    }

    #endregion
    
    public bool debugTimeBar;
    public bool debugShowReadyTip;
    public bool debug;

    /// <summary>
    /// One-shot inspector triggers, each cleared before it runs; debugTimeBar toggles the bar's
    /// visibility.
    /// </summary>
    private void Update()
    {
        if (debugShowReadyTip)
        {
            debugShowReadyTip = false;
            ShowRightTip();
        }

        if (debugTimeBar)
        {
            debugTimeBar = false;
            if (timeBar.gameObject.activeSelf)
            {
                timeBar.Hide();
            }
            else
            {
                timeBar.Show();
            }
        }

        if (debug)
        {
            debug = false;
            Show();
        }
    }
}
