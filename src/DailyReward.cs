/*
 * Runs the daily-reward popup, a lazily created singleton canvas. OnEnable picks today's reward
 * from runningDays % 7, reveals the buttons in random order and waits for a claim. A claim, direct
 * or after a rewarded video, at once records today's date and raises runningDays in GameData and
 * PlayerPrefs. CreateCoin then splits the payout into five coins that fly to the coin box and
 * credit gold as each one arrives. CloseWindows slides the panel out and destroys it, and isLock
 * blocks repeat claims until the last coin lands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour
{
    private static DailyReward _instance;

    /// <summary>
    /// Returns the instance already in the scene if there is one. Otherwise it creates the popup
    /// from its prefab and leaves it inactive, so the OnEnable setup runs only when the popup is
    /// shown.
    /// </summary>
    public static DailyReward Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DailyReward>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<DailyReward>("Prefab/Canvas", "DailyRewardCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Coroutine that loads the prefab asynchronously and yields every frame until the load
    /// callback fires. The callback checks _instance again because Instance may have created one in
    /// the meantime. It does nothing if an instance already exists.
    /// </summary>
    public static IEnumerator AsyPreLoad()
    {
        if (_instance == null)
        {
            bool wait = true;

            string path = "Prefab/Canvas/DailyRewardCanvas";
            AsynResourceLoader.Instance.Load<DailyReward>(path, (obj) =>
            {
                if (_instance == null)
                {
                    _instance = Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });

            while (wait) yield return null;
        }
    }

    public GameObject CloseButton;
    public GameObject ClaimButton;
    public Text CoinText;
    public Image CoinImage;
    public GameObject AdsButton;
    public Text adsBttMulTxt;


    private List<GameObject> buttons = new List<GameObject>();

    public bool debug;
    private bool isLock;

    /// <summary>
    /// The first instance to wake registers itself and hooks its canvas to the main camera; later
    /// ones leave _instance unchanged.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            Initialize();
        }
    }

    private GameObject scaler;

    /// <summary>
    /// Child named Scaler, looked up once and cached; it is the object that UIMovement slides in
    /// and out.
    /// </summary>
    public GameObject Scaler
    {
        get
        {
            if (scaler == null)
            {
                scaler = transform.Find("Scaler").gameObject;
            }

            return scaler;
        }
    }

    //关于day的按钮
    public DailyDayBtt[] dayBtts = new DailyDayBtt[7];

    //进入游戏的时候，初始化一下金钱数目
    private int CoinNum = 20; //初始化金钱
    /// <summary>
    /// Today's gold and ad multiplier; these defaults stand until RefreshData reads the config row.
    /// </summary>
    private int adsMul = 2;

    private void Initialize()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
        InitData();
    }

    private void InitData()
    {
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
        isLock = false;
        RefreshData();
    }

    /// <summary>
    /// Hides both buttons so that RandomShowButton can reveal them. With no video ready, or a
    /// double-ads state that is neither Open nor Default, the claim button is centred and the ad
    /// button stays hidden. Otherwise the claim button shifts left and the ad button joins the
    /// reveal list.
    /// </summary>
    public void RefreshData()
    {
        CloseButton.SetActive(false);
        ClaimButton.SetActive(false);

        buttons.Clear();
        buttons.Add(CloseButton);
        buttons.Add(ClaimButton);

        if (!AdProviderCaptain.getInstance().HasVideo() || !(SDKInfo.Inst._doubleAdsState == DoubleAdsState.Open || SDKInfo.Inst._doubleAdsState == DoubleAdsState.Default))
        {
            ClaimButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -459);
            AdsButton.SetActive(false);
        }
        else
        {
            ClaimButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-135, -459);
            AdsButton.SetActive(false);
            buttons.Add(AdsButton);
        }

        StartCoroutine(RandomShowButton());

        // Today's slot in the 7-day cycle: runningDays 9 gives 2, the third day. It selects both
        // the config row and the day button whose coin sprite is copied, so dailyRewards and
        // dayBtts must cover indexes 0 to 6.
        int remainder = GameData.Instance.runningDays % 7;
        Debug.Log("running day: " + remainder);
        PlayerPrefs.SetInt("runningDays", GameData.Instance.runningDays);
        DailyRewardDomain domin = GameInitConfig.Instance.dailyRewards[remainder];
        CoinNum = domin.gold;
        adsMul = domin.adsMul;
        CoinText.text = "+" + CoinNum;
        
        CoinImage.sprite = dayBtts[remainder].coinImage.sprite;
        CoinImage.SetNativeSize();
        
        adsBttMulTxt.text = "x" + domin.adsMul;
    }

    private void Update()
    {
        // Escape counts as a plain claim, so it goes through the same lock and date bookkeeping as
        // the close button.
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput)
        {
            CloseButtonClick();
        }

        // Inspector toggle that spawns one test payout and then clears itself, so each setting
        // fires once.
        if (debug)
        {
            debug = false;
            StartCoroutine(CreateCoin());
        }
    }

    IEnumerator RandomShowButton()
    {
        // i never advances. The loop ends because each pass removes the button it just showed, so
        // every button appears once, 0.1 s apart, in random order.
        for (int i = 0; i < buttons.Count;)
        {
            int index = UnityEngine.Random.Range(0, buttons.Count);
            buttons[index].SetActive(true);
            yield return new WaitForSeconds(0.1f);
            buttons.RemoveAt(index);
        }
    }

    public void CloseButtonClick(bool isAds = false)
    {
        // isLock makes the claim one-shot until the last coin lands or the panel is enabled again.
        if (isLock) { return; }
        isLock = true;
        LevelSounds.Instance.PlayAudio("btn_click");

        if (isAds)
        {
            // Cleared before the video so that AdsCallBack acts on only the first of the success
            // or failure callbacks. Failure still pays the plain reward.
            GameData.isAdsCalled = false;
            SDKBridge.GetInstance().Analytic(AnalyticConstant.REWARD_DAILY_REWARD_DOUBLE);
            AdProviderCaptain.getInstance().ShowAds_Video(() =>
            {
                Debug.Log("广告奖励了！");
                AdsCallBack(true);
                
            }, () =>
            {
                Debug.Log("广告没有正常播放，补发普通奖励！");
                AdsCallBack(false);
            });
        }
        else
        {
            StartCoroutine(CloseWindows());
        }


        Debug.Log("先执行这些");

        // Runs at once, before any ad or coin result, so today is marked as claimed and
        // runningDays moves on while the reward is still playing out.
        PlayerPrefs.SetInt("year", DateTime.Today.Year);
        PlayerPrefs.SetInt("month", DateTime.Today.Month);
        PlayerPrefs.SetInt("day", DateTime.Today.Day);

        GameData.Instance.year = DateTime.Today.Year;
        GameData.Instance.month = DateTime.Today.Month;
        GameData.Instance.day = DateTime.Today.Day;

        GameData.Instance.runningDays++; //代表走了一天了
        PlayerPrefs.SetInt("runningDays", GameData.Instance.runningDays); //这个值很重要

        StartUIManager.Instance.isDaily = true;
    }

    void AdsCallBack(bool isAds)
    {
        if (GameData.isAdsCalled)
        {
            return;
        }

        GameData.isAdsCalled = true;
        StartCoroutine(CloseWindows(isAds));
    }

    /// <summary>
    /// Waits until all coins are launched, slides the panel out, and hides the banner when
    /// FloatingWindowBanner returns true. It then destroys the canvas after 5 s.
    /// </summary>
    IEnumerator CloseWindows(bool isAds = false)
    {
        yield return StartCoroutine(CreateCoin(isAds));
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
        if (SDKBridge.GetInstance().FloatingWindowBanner())
        {
            AdProviderCaptain.getInstance().HideAds_Banner();
        }

        Common_Expand.delayCall(this, () => { Destroy(this.gameObject); }, 5f);
    }

    /// <summary>
    /// Splits the payout over 5 coins, with the remainder on the first. CoinNum 20, adsMul 3 and
    /// gold doubling give 120, or 24 per coin; a total of 23 gives 7 and then four coins of 4.
    /// Coins 0 and 1 launch in the same frame, and the rest follow 0.1 s apart.
    /// </summary>
    IEnumerator CreateCoin(bool isAds = false)
    {
        int count = 5;
        int total = CoinNum;
        if (isAds)
        {
            total = CoinNum * adsMul;
        }

        if (GameData.isGoldDouble)
        {
            total = total * 2;
        }

        int perCount = total / count;
        int leftCount = total % count;
        int firstCount = perCount + leftCount;
        flyGold(0, firstCount, isAds);
        for (int i = 1; i < count; i++)
        {
            flyGold(i, perCount, isAds);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Spawns a coin at the reward icon with a fire effect that follows it, then tweens it along a
    /// Catmull-Rom curve to the coin box. The middle control point moves with index, from (-10,
    /// 400) for coin 0 to (470, 480) for coin 4. Gold is credited when the coin arrives.
    /// </summary>
    void flyGold(int index, int gold, bool isAds)
    {
        GameObject coin = Instantiate((GameObject) ResourceManager.LoadObject("Prefab", "CoinImage"));
        coin.transform.SetParent(Scaler.transform.parent);
        coin.transform.localScale = Vector3.one;
        coin.transform.position = CoinImage.transform.position;
        
        Vector3 coinBoxPos = CommonUIManager.Instance.coinBoxBtt.GetCoinBoxButtonPosition();

        Transform fire = PoolMaster.GetInstance().SpawnItem(PoolType.PSFire, coin.transform.position,Quaternion.identity);
        PoolMaster.GetInstance().SetFollowTarget(fire,coin.transform);
        fire.localScale = Vector3.one;
        fire.GetComponent<Renderer>().sortingOrder = 4;

        Vector3[] path = new Vector3[3];
        path[0] = coin.transform.position;
        path[2] = coinBoxPos;
        path[1] = new Vector3(-10 + index * 120, 400 + index * 20, 0);
        coin.transform.DOPath(path, 0.8f, PathType.CatmullRom).OnComplete(() =>
        {
            Common_Expand.delayCall(this, () =>
            {
                // index is this call's own copy, so it reaches 5 only for the coin launched with
                // index 4; the lock lifts one second after that coin arrives.
                index++;
                if (index == 5)
                {
                    isLock = false; //最后一个金币飞走后解屏
                }
            }, 1f);

            GameData.Instance.AddGold(gold);
            Destroy(coin);
        });
    }

    /// <summary>
    /// Slides the panel in or out without changing any reward state.
    /// </summary>
    public void Show(bool value)
    {
        if (value)
        {
            UIMovement.GetInstance().UI_MyMoveIn(Scaler);
        }
        else
        {
            UIMovement.GetInstance().UI_MyMoveOut(Scaler);
        }
    }
}
