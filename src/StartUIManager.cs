using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

public class StartUIManager : MonoBehaviour
{
    private static StartUIManager _instance;

    [HideInInspector]
    public bool isDaily = true;


    [HideInInspector]
    public GameObject CollectionButton;
    [HideInInspector]
    public GameObject AdsFreeButton;
    [HideInInspector]
    public GameObject PlayButton;
    [HideInInspector]
    public GameObject CrosswordAreaImage;
    public GameObject VipPurchaseButton;
    List<GameObject> buttons = new List<GameObject>();
    GameObject logoAnimation;
    GameObject AnnouncemeCanvas;
    bool isEnable;

    [SerializeField]
    GameObject Dictinary_Button;

    public bool isFlag = false;
    public string mode = "Show";
    public float timer;

    /// <summary>
    /// 设置界面中设置的也会走到退出游戏UI中  
    /// 这里靠这个来判断是设置 隐藏退出游戏界面的
    /// </summary>
    public bool isSetting = false;

    public bool isLock;

    public static StartUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<StartUIManager>();
                if (_instance == null)
                {
                    _instance = GameObject.Instantiate<StartUIManager>(
                        ResourceManager.LoadMono<StartUIManager>("Prefab/Canvas", "StartCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }


            return _instance;
        }
    }

    public static IEnumerator AsyPreLoad()
    {
        if (_instance == null)
        {
            bool wait = true;
            string path = "Prefab/Canvas/StartCanvas";
            AsynResourceLoader.Instance.Load<StartUIManager>(path
                , delegate(StartUIManager obj)
                    {
                        if (_instance == null)
                        {
                            _instance = GameObject.Instantiate<StartUIManager>(obj);
                            _instance.gameObject.SetActive(false);
                        }

                        wait = false;
                    }
            );
            while (wait)
            {
                yield return null;
            }
        }
    }


    private void Awake()
    {
        isFlag = false;
        mode = "Show";
        timer = 1;
        isDaily = true;
        GetComponent<Canvas>().worldCamera = Camera.main;
        CollectionButton = transform.Find("CollectionButton").gameObject;
        PlayButton = transform.Find("PlayButton").gameObject;
        CrosswordAreaImage = transform.Find("LogoImage").gameObject;
        if (logoAnimation == null)
        {
            GameObject resource = (GameObject) ResourceManager.LoadObject("Prefab", "LogoAnimation");
            logoAnimation = GameObject.Instantiate(resource);
            logoAnimation.transform.SetParent(CrosswordAreaImage.transform);
            logoAnimation.transform.localScale = Vector3.one;
            logoAnimation.transform.localPosition = Vector3.zero;
        }

        ThemesUIGamePlay.Instance.logo = logoAnimation;
        ThemesUIGamePlay.Instance.SwitchingAniThemes();

        VipPurchaseButton.SetActive(SDKBridge.GetInstance().AllowPurchaseVip);
    }

    void Start()
    {
        isEnable = true;
        ShowLogo();
        Function.delayCall(delegate { StartCoroutine(RandomShowButton()); }, 0.3f);
        Function.delayCall(delegate { Aux_BtnAni.grpIn("StartButton"); }, 0.01f);
        StartCoroutine(PopUp());

        SDKBridge.GetInstance().Analytic(AnalyticConstant.VIEW_LAUNCH);
    }

    IEnumerator PopUp()
    {
        yield return new WaitForSeconds(0.8f);
        DoChristmas();
    }

    private void DoVip()
    {
        if (GameData.Instance.HasVipReward() || TestConsole.Instance.showVipReward)
        {
            VipRewardPanel.Instance.Show();
        }

        StartCoroutine(waitForVip());
    }

    private void DoChristmas()
    {
        if (SDKBridge.GetInstance().isChristmas())
        {
            CoinShop.Instance.Show(true);
        }

        StartCoroutine(waitForChristmas());
    }

    IEnumerator waitForChristmas()
    {
        yield return null;
        while (CoinShop.Instance.gameObject.activeInHierarchy)
        {
            yield return null;
        }
        DoVip();
    }

    IEnumerator waitForVip()
    {
        yield return null;
        while (VipRewardPanel.Instance.gameObject.activeInHierarchy)
        {
            yield return null;
        }

        DoDaily();
    }


    private void DoDaily()
    {
        if (GameData.Instance.isShowDaily())
        {
            DailyReward.Instance.Show(true);
            if (SDKBridge.GetInstance().FloatingWindowBanner())
            {
                AdProviderCaptain.getInstance().ShowAds_SmallBanner();
            }

            Common_Expand.delayCall(this, () => { Aux_BtnAni.grpIn("DailyButton"); }, 0.01f);
            isDaily = false;
        }

        StartCoroutine(WaitForDaily());
    }

    private void DoFiveLevel()
    {
        if (GameData.Instance.isFiveLevelsReady || TestConsole.Instance.fiveLevel)
        {
            AnnouncemeUIManager.Instance.Show(true);
        }

        StartCoroutine(waitForFiveLevel());
    }

    IEnumerator waitForFiveLevel()
    {
        yield return null;
        while (AnnouncemeUIManager.Instance.gameObject.activeInHierarchy)
        {
            yield return null;
        }
        DoPiggyActivate();
    }

    private void DoPiggyActivate()
    {
        if (PiggyBankManager.Instance.Activated())
        {
            return;
        }

        if (PiggyBankManager.Instance.fullBankChapter <= GameData.Instance.solvedLevel.ChapterIndex)
        {
            PiggyActivateUI.Instance.Show(delegate { CommonUIManager.Instance.PiggyBankIcon.ShowBttWithAni(true); });
            PiggyBankManager.Instance.SetBalance(PiggyBankManager.Instance.PiggyBankConfig.overFlowAmount);
        }
        else if (PiggyBankManager.Instance.PassThresholdChapter(GameData.Instance.solvedLevel.ChapterIndex))
        {
            PiggyActivateUI.Instance.Show(delegate { CommonUIManager.Instance.PiggyBankIcon.ShowBttWithAni(true); });
        }
    }

    IEnumerator WaitForDaily()
    {
        yield return null;
        while (DailyReward.Instance.gameObject.activeInHierarchy)
        {
            yield return null;
        }

        DoFiveLevel();
    }


    void Update()
    {
        if (isFlag)
        {
            timer += Time.deltaTime;
            if (timer > 1)
                isFlag = false;
        }

        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput && timer > 0.5f && isDaily && !isSetting)
        {
            if (!UIFloatPanel.IsShow())
            {
                if (mode == "Show")
                {
                    Show();
                    mode = "Close";
                    timer = 0f;
                    isFlag = true;
                }
                else
                {
                    Hide();
                    mode = "Show";
                    timer = 0.5f;
                    isFlag = true;
                }
            }
        }
    }

    IEnumerator RandomShowButton()
    {
        while (buttons.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, buttons.Count);
            buttons[index].SetActive(true);
            yield return new WaitForSeconds(0.1f);
            if (buttons[index].transform.localScale.x < 0.05f)
            {
                buttons[index].GetComponent<Aux_BtnAni>().ui_in();
            }

            buttons.RemoveAt(index);
        }
    }

    void OnEnable()
    {
        PlayButton.transform.Find("PlayButton").GetComponent<Image>().color = Color.white;
        PlayButton.transform.Find("PlayButton").Find("Text").GetComponent<Text>().color = Color.white;
        this.CollectionButton.SetActive(false);
        PlayButton.SetActive(false);
        Dictinary_Button.SetActive(false);

        buttons.Add(this.CollectionButton);
        buttons.Add(PlayButton);
        buttons.Add(Dictinary_Button);

        CommonUIManager.Instance.titleText.SetMode(TitleMode.None);
        if (isEnable)
        {
            ShowLogo();
            Function.delayCall(delegate { StartCoroutine(RandomShowButton()); }, 0.3f);
        }
        isLock = false;
        Aux_BtnAni.grpIn("StartButton");
    }


    private void ShowLogo()
    {
        SkeletonAnimation skAnimation = logoAnimation.GetComponent<SkeletonAnimation>();
        skAnimation.AnimationState.SetAnimation(0, "cr", false);
        skAnimation.AnimationState.AddAnimation(0, "xh", true, 0);
    }

    public void HideLogo()
    {
        SkeletonAnimation skAnimation = logoAnimation.GetComponent<SkeletonAnimation>();
        skAnimation.AnimationState.SetAnimation(0, "tc", false);
    }


    private void Show()
    {
        GameObject background = QuitUIManager.Instance.transform.Find("BackGround").gameObject;
        CGDoKill(QuitUIManager.Instance.Scaler);
        CGDoKill(background);

        UIMovement.GetInstance().UI_MyMoveIn(QuitUIManager.Instance.Scaler);
        Aux_BtnAni.grpIn("QuitButton");
    }

    public void CGDoKill(GameObject go)
    {
        CanvasGroup cg = go.GetComponent<CanvasGroup>();
        if (cg != null)
        {
            cg.alpha = 1;
            cg.DOKill(false);
        }
    }

    private void Hide()
    {
        QuitUIManager.Instance.Show(false);
        Aux_BtnAni.grpOut("QuitButton");
    }
}
