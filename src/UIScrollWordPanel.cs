/*
 * Runs a timed word-hunt round in which generated text lines scroll upward through a content area.
 * The singleton panel is found, created from Resources or preloaded asynchronously; Show and
 * ReadyAndBegin reset the round and let the ready tip count down, after which Begin and DelayBegin
 * turn on scrolling and line creation. Each Update moves every live line up by scrollSpeed per
 * second, releases lines that pass lineHeight, and adds a line whenever accumulated scroll exceeds
 * lineHeight. Guide lines are queued first, and random padded words follow. When turnTime has
 * elapsed and no lines remain, the result panel opens, while Exit tears the round down after a 0.3
 * s delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIScrollWordPanel : MonoBehaviour
{
    private const string ASSET_PATH = "Prefab/Canvas/ScrollWordCanvas";

    private static UIScrollWordPanel _instance;
    /// <summary>
    /// Uses an instance already in the scene if there is one, otherwise instantiates the prefab and
    /// leaves it inactive, so nothing shows until Show activates it.
    /// </summary>
    public static UIScrollWordPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<UIScrollWordPanel>();
                if (_instance == null)
                {
                    _instance = GameObject.Instantiate(Resources.Load<UIScrollWordPanel>(ASSET_PATH));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Does nothing if an instance exists; otherwise yields each frame until the async loader's
    /// callback fires. The callback checks _instance again because Instance may have created one
    /// synchronously in the meantime, in which case the loaded asset is not instantiated.
    /// </summary>
    public static IEnumerator AsyPreLoad()
    {
        if(_instance == null)
        {
            bool wait = true;
            AsynResourceLoader.Instance.Load<UIScrollWordPanel>(ASSET_PATH,
               (UIScrollWordPanel obj) =>
               {
                   if (_instance == null)
                   {
                       _instance = GameObject.Instantiate(obj);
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

    public UIScrollLineAbc abcPre;
    public UIScrollLineWord lineWordPre;
    public UIScrollSelectedWordsPanel selectedPanel;
    public UIScrollWordReadyTip readyTip;
    public UIScrollWordResultPanel resultPanel;
    public RectTransform contentRoot;
    [Header("前景层，用于做字母飞行特效展示")]
    public RectTransform frontCanvas;
    public RectTransform topRoot;

    /// <summary>
    /// Set by DelayBegin and cleared by ReadyAndBegin and the clear toggle; while false, Update
    /// neither moves nor creates lines and GuidDelayShow stops waiting.
    /// </summary>
    public bool scroll;
    [Header("scroll为true时有效")]
    public bool autoCreate;
    [Tooltip("第几个活动的引导?")]
    public int guiIndex = 0;
    /// <summary>
    /// Inspector toggles polled in Update: each is reset on the next frame and then restarts the
    /// round, shows the result panel, or clears lines and stops scrolling.
    /// </summary>
    public bool debug;
    public bool resultPanelDebugShow;
    public bool clear;

    private MonoObjPool<UIScrollLineAbc> _abcPool;
    private MonoObjPool<UIScrollLineWord> _wordPool;
    private UIScrollWordControler _controller;
    private UIScrollWordCreator _wordCreator;
    private bool _paused;
    private Canvas _canvas;
    /// <summary>
    /// True between Exit and its delayed callback, so OnFinishOneTurn does not open the result
    /// panel while the panel is closing.
    /// </summary>
    private bool _readyExit;

    /// <summary>
    /// Scroll distance since the last line was spawned; once it exceeds lineHeight a line is
    /// created and it restarts at 0. DelayBegin seeds it with lineHeight so the first line appears
    /// on the first frame that adds any scroll; with scrollSpeed 100 and lineHeight 100 a line
    /// follows roughly every second.
    /// </summary>
    private float _totalScrollY;
    /// <summary>
    /// 顶部显示时的坐标位置
    /// </summary>
    [Header("顶部显示时的坐标位置")]
    public float topShowPosY = -204;
    public float scrollSpeed = 100;
    /// <summary>
    /// 每局时间
    /// </summary>
    [Header("每局时间")]
    public float turnTime = 30;
    /// <summary>
    /// 行高
    /// </summary>
    [Header("行高")]
    public float lineHeight = 100;
    public CreateWordsSetting setting = new CreateWordsSetting();
    /// <summary>
    /// Counts round time only on frames that auto-create, so time spent paused or behind a float
    /// panel does not count.
    /// </summary>
    private float _nowTotalTime = 0;

    /// <summary>
    /// Set in Start, so OnEnable's reset is skipped before Start has run.
    /// </summary>
    private bool _hasInit;

    /// <summary>
    /// 引导延时
    /// </summary>
    [Tooltip("引导延时")]
    public float guidDelayTime = 3;
    /// <summary>
    /// Copied into _guidWordsLeft by DelayBegin while the guide is unfinished; these lines are
    /// emitted in order before any random line.
    /// </summary>
    public List<ScrollGuidWordDomain> guidWords = new List<ScrollGuidWordDomain>();

    [Range(0, 10)]
    public float timeScale = 1;

    public UIScrollWordControler Controller
    {
        get { return _controller;}
    }

    public UIScrollWordCreator WordCreator
    {
        get { return _wordCreator; }
    }

    public bool IsPaused { get { return _paused; } }

    public Canvas PanelCanvas
    {
        get
        {
            if (_canvas == null)
            {
                _canvas = this.GetComponent<Canvas>();
            }
            return _canvas;
        }
    }

    /// <summary>
    /// Registers this as the singleton, points the canvas at the main camera and wires the pools,
    /// controller and word creator. The line and letter prefabs serve as pool templates and are
    /// deactivated in Start.
    /// </summary>
    void Awake()
    {
        _instance = this;
        PanelCanvas.worldCamera = Camera.main;

        _abcPool = new MonoObjPool<UIScrollLineAbc>();
        _abcPool.root = this.transform;
        _abcPool.pre = abcPre;

        _wordPool = new MonoObjPool<UIScrollLineWord>();
        _wordPool.root = this.transform;
        _wordPool.pre = lineWordPre;

        _controller = this.GetComponent<UIScrollWordControler>();
        _wordCreator = new UIScrollWordCreator();
        _wordCreator.panel = this;

        resultPanel.panel = this;
        topRoot.gameObject.SetActive(false);
    }

    void Start()
    {
        _hasInit = true;
        abcPre.gameObject.SetActive(false);
        lineWordPre.gameObject.SetActive(false);
        _wordCreator.Init();
        _readyExit = false;
    }

    /// <summary>
    /// The shared title is hidden while this panel is enabled and shown again in OnDisable.
    /// </summary>
    void OnEnable()
    {
        CommonUIManager.Instance.titleText.ShowTitle(false);

        if(_hasInit == false)
        {
            return;
        }

        _readyExit = false;
    }

    void OnDisable()
    {
        CommonUIManager.Instance.titleText.ShowTitle(true);
    }

    /// <summary>
    /// The background move starts at once, but topRoot is activated only after 0.3 s, the move's
    /// duration.
    /// </summary>
    void FadeInTop()
    {       
        this.delayCall(() =>
        {
            topRoot.gameObject.SetActive(true);
        }, 0.3f);
        CommonUIManager.Instance.BgShowMove(0.3f, false, topShowPosY);
    }

    void FadeOutTop()
    {       
        topRoot.gameObject.SetActive(false);
        CommonUIManager.Instance.BgShowToTop(0.3f);
    }

	#region API 暴露给其它组件的公共服务方法

	/// <summary>
	/// Each letter handed out is registered with the controller before it is returned.
	/// </summary>
	public UIScrollLineAbc GetAbcFromPool()
    {
        UIScrollLineAbc result = _abcPool.GetFromPool();
        _controller.ListenAbc(result);
        return result;
    }   

    /// <summary>
    /// 展示界面
    /// </summary>
    public void Show()
    {
        // 逻辑分析打点统计
        SDKBridge.GetInstance().Analytic(AnalyticConstant.VIEW_EXTRA_GAME_FIND_WORD);

        // Activates the panel, resets the round and wires the pause panel's buttons to this round.
        this.gameObject.SetActive(true);
        ReadyAndBegin();
        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.playScene;
        CommonUIManager.Instance.EnterStatus(CommonUIStatus.Setting);

        // Exit and home end the round through Exit with ExtraPlayPanel's actions; close is a
        // no-op, so the round continues.
        PausedUIManager uiMgr = PausedPanel.Instance.UIManager;
        uiMgr.exitBttProxy = OnSetPanelQuit;
        uiMgr.closeBttProxy = OnSetPanelClose;
        uiMgr.homeBttProxy = OnSetPanelHome;

        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.playScene;
        CommonUIManager.Instance.EnterStatus(CommonUIStatus.Setting);

        CommonUIManager.Instance.setBtt.ShowPauseIcon();
    }

    void OnSetPanelHome(PausedUIManager uiManager)
    {
        Exit(ExtraPlayPanel.Instance.homeAction);
    }

    void OnSetPanelQuit(PausedUIManager uiManager)
    {
        Exit(ExtraPlayPanel.Instance.quiteAction);
    }

    void OnSetPanelClose(PausedUIManager uiManager)
    {
    }

    /// <summary>
    /// Cancels any pending DelayBegin, records one play and saves, then clears lines and stops
    /// scrolling until the ready tip's countdown calls Begin.
    /// </summary>
    public void ReadyAndBegin()
    {
        CancelInvoke();
        topRoot.gameObject.SetActive(false);
        ScrollWordDao.FinishPlayOne();
        ScrollWordDao.SaveData();
        selectedPanel.gameObject.SetActive(false);
        ClearAllLines();
        this.autoCreate = false;
        this.scroll = false;
        readyTip.Ready(Begin);
    }

    /// <summary>
    /// DelayBegin is invoked after 0.3 s, the same delay FadeInTop uses before showing topRoot.
    /// </summary>
    public void Begin()
    {
        Glb<SndMgr>.Inst.changeBgm("event", true, true,false);
        FadeInTop();
        selectedPanel.Clear();
        selectedPanel.Show();      
        Invoke("DelayBegin", 0.3f);
    }

    /// <summary>
    /// After guidDelayTime, waits for a frame that is unpaused with no float panel visible, then
    /// shows the guide once and marks it finished. If scroll turns false first, the loop ends
    /// without showing it.
    /// </summary>
    IEnumerator GuidDelayShow()
    {
        yield return new WaitForSeconds(guidDelayTime);
        while(scroll)
        {
            if (!_paused)
            {
                if (UIFloatPanel.Instance == null || !UIFloatPanel.Instance.gameObject.activeSelf)
                {
                    EventGuidPanel.Instance.ShowGuid(guiIndex);
                    ScrollWordDao.FinishGuid();
                    break;
                }
            }

            yield return null;
        }
    }

    private void DelayBegin()
    {
        _paused = false;
        this.scroll = true;
        this.autoCreate = true;
        this._totalScrollY = lineHeight;
        this._nowTotalTime = 0;
        if (ScrollWordData.Data.finishGuid == false)
        {
            _guidWordsLeft.Clear();
            _guidWordsLeft.AddRange(guidWords);
            // The coroutine is started by name so this string stop can end a copy still waiting
            // from an earlier round.
            StopCoroutine("GuidDelayShow");
            StartCoroutine("GuidDelayShow");
        }
    }

    public void Pause(bool value)
    {
        _paused = value;
    }

    /// <summary>
    /// Input is blocked and the top bar and selection panel hide at once; the music, input,
    /// onFinish, icon and deactivation follow 0.3 s later. autoCreate is off but scroll stays on,
    /// so existing lines keep moving out until deactivation.
    /// </summary>
    public void Exit(Action onFinish = null)
    {
        StopAllCoroutines();
        CancelInvoke();
        _readyExit = true;
        UIEventSystem.EnableInput = false;
        autoCreate = false;
        FadeOutTop();       
        selectedPanel.Hide();

        this.delayCall(() => 
        {
            Glb<SndMgr>.Inst.changeBgm("map", true, false,false);
            UIEventSystem.EnableInput = true;
            if(onFinish != null)
            {
                onFinish();
            }
           
            CommonUIManager.Instance.setBtt.ShowSetIcon();
            this.gameObject.SetActive(false);
            _readyExit = false;
        }, 0.3f);
    }

	#endregion

	#region 内部产生调用的逻辑

	private void OnFinishOneTurn()
    {
        if (_readyExit)
        {
            return;
        }
        selectedPanel.Hide();
        resultPanel.Show();
    }

    /// <summary>
    /// 创建一行文本
    /// </summary>
    private void CreateLine(string lineStr, string designWord, int designWordBeginIndex)
    {
        // x is chosen inside the free width: with a 600 wide panel and a 400 wide line, overWidth
        // is 200, giving a random x in [0, 200] or 100 when centred; a line at least as wide as
        // the panel gets 0. y is the negative content height, from which ScrollAllLines moves it
        // up.
        var panelWidth = this.contentRoot.sizeDelta.x;
        var line = _wordPool.GetFromPool();
        // The release callback keeps _lineWords in sync when a line is released elsewhere.
        line.onRelease = OnLineRelease;
        _lineWords.Add(line);
        line.set = setting.abcSet;
        line.transform.SetParent(this.contentRoot);
        line.transform.localScale = Vector3.one;
        line.panel = this;
        line.designWord = designWord;
        line.designWordBeginIndex = designWordBeginIndex;
        line.CreateLine(lineStr);
        var rectTransform = (RectTransform)line.transform;
        float overWidth = panelWidth - line.Width;
        float posX = 0;
        if (overWidth > 0)
        {
            if (setting.randAnchorPos)
            {
                posX = UnityEngine.Random.Range(0, overWidth);
            }
            else
            {
                posX = overWidth * 0.5f;
            }
        }
        line.gameObject.SetActive(true);
        Vector2 sizeDelta = contentRoot.sizeDelta;
        float contentHeight = sizeDelta.y;        
        Vector2 pos = new Vector2(posX, -contentHeight);
        rectTransform.anchoredPosition = pos;
    }

    void OnLineRelease(UIScrollLineWord line)
    {
        _lineWords.Remove(line);
    }
 
    /// <summary>
    /// Iterates backward so a release that removes its line from the list, as OnLineRelease does,
    /// cannot skip entries.
    /// </summary>
    public void ClearAllLines()
    {
        for (int i = _lineWords.Count - 1; i >= 0; i--)
        {
            _lineWords[i].Release();
        }
        _lineWords.Clear();
    }

    List<UIScrollLineWord> _lineWords = new List<UIScrollLineWord>();

    List<ScrollGuidWordDomain> _guidWordsLeft = new List<ScrollGuidWordDomain>();

    /// <summary>
    /// Guide lines are used verbatim while any remain. Otherwise the word is padded to
    /// maxAbcPerLine: with 10 and a 5-letter word, 5 random characters are made and the word is
    /// inserted at an index in 0..5, which becomes designWordBeginIndex. Words at or above the
    /// maximum are used unpadded with index 0.
    /// </summary>
    private void RandCreateLine()
    {
        if(_guidWordsLeft.Count > 0)
        {
            var item = _guidWordsLeft[0];
            _guidWordsLeft.RemoveAt(0);
            CreateLine(item.lineStr, item.word, item.wordBeginIndex);
            return;
        }
        string originWord = _wordCreator.GetOneWord();
        int restCount = setting.maxAbcPerLine - originWord.Length;
        int designWordBeginIndex = 0;
        string lastStr = originWord;
        if (restCount > 0)
        {
            string randResult = CreateRandStr(restCount);
            int insertIndex = UnityEngine.Random.Range(0, randResult.Length + 1);
            lastStr = randResult.Insert(insertIndex, lastStr);
            designWordBeginIndex = insertIndex;
        }
        CreateLine(lastStr, originWord, designWordBeginIndex);    
    }

    /// <summary>
    /// Character codes come from [min, min + 26), since the int Range excludes its maximum; a count
    /// of zero or less gives an empty string.
    /// </summary>
    string CreateRandStr(int count)
    {
        string result = string.Empty;
        int min = 97;
        int max = min + 26;
        for (int i = 0; i < count; i++)
        {
            char c = (char)UnityEngine.Random.Range(min, max);
            result += c;
        }
        return result;
    }

    void Update()
    {
        if(debug)
        {
            debug = false;
            ReadyAndBegin();
        }

        if (resultPanelDebugShow)
        {
            resultPanelDebugShow = false;
            resultPanel.Show();
        }

        if(clear)
        {
            clear = false;
            ClearAllLines();
            this.autoCreate = false;
            this.scroll = false;
        }

        // While paused or while a float panel is visible, nothing moves, is created or times out.
        if (!_paused)
        {
            if (UIFloatPanel.Instance == null || !UIFloatPanel.Instance.gameObject.activeSelf)
            {
                if (this.scroll)
                {
                    ScrollAllLines();
                    if (autoCreate)
                    {
                        _nowTotalTime += Time.deltaTime;
                        // A turnTime of zero or less means no limit. After the limit no new lines
                        // are made, and the round ends only when scrolling has removed every
                        // remaining line.
                        if (turnTime <= 0 || _nowTotalTime < turnTime)
                        {
                            float addY = scrollSpeed * Time.deltaTime;
                            _totalScrollY += addY;
                            if (_totalScrollY > lineHeight)
                            {
                                _totalScrollY = 0;
                                RandCreateLine();
                            }
                        }
                        else
                        {
                            //时间到了
                            if (_lineWords.Count == 0)
                            {
                                autoCreate = false;
                                _nowTotalTime = 0;
                                OnFinishOneTurn();
                            }
                        }
                    }
                }
            }
        }

        // The pause panel opens on Escape only while input is enabled, so not during Exit's delay.
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput)
        {
            UIMovement.GetInstance().UI_MyMoveIn(PausedPanel.Instance.Scaler);
            Aux_BtnAni.grpIn("PausedButton", null);
            PausedPanel.Instance.UIManager.mode = SettingMode.playScene;
        }
    }

    /// <summary>
    /// Uses the same per-frame amount as the creation timer, so consecutive lines end up about
    /// lineHeight apart. A line past lineHeight is removed from the list before it is released.
    /// </summary>
    void ScrollAllLines()
    {
        float addY =  scrollSpeed * Time.deltaTime;
        for (int i = _lineWords.Count - 1; i >= 0; i--)
        {    		
            var line = _lineWords[i];
            RectTransform trans = (RectTransform)line.transform;
            var pos = trans.anchoredPosition;
            pos.y += addY;
            if (pos.y > lineHeight)
            {
                _lineWords.RemoveAt(i);
                line.Release();
            }
            else
            {
                trans.anchoredPosition = pos;
            }
        }
    }

    private void OnDestroy()
    {
        if (_abcPool != null)
        {
            _abcPool.ban = true;
        }
        if (_wordPool != null)
        {
            _wordPool.ban = true;
        }
    }

	#endregion
}

/// <summary>
/// maxAbcPerLine sets the padded length in RandCreateLine, randAnchorPos picks a random or centred
/// x in CreateLine, and abcSet is handed to every line.
/// </summary>
[Serializable]
public class CreateWordsSetting
{
    [Header("是否随机位置")]
    public bool randAnchorPos;
    [Header("每行最大字母个数")]
    public int maxAbcPerLine = 10;
    [Header("最小单词长度")]
    public int minWordLength = 3;
    [Header("最大单词长度")]
    public int maxWordLength = 6;   
    public UIScrollLineAbcSetting abcSet = new UIScrollLineAbcSetting();
}

/// <summary>
/// A scripted line passed straight to CreateLine: lineStr is shown as is, and word is the target
/// inside it, starting at wordBeginIndex.
/// </summary>
[Serializable]
public class ScrollGuidWordDomain
{
    public string word;
    public string lineStr;
    public int wordBeginIndex;
}
