/*
 * Runs the extra-words panel, which slides in when enabled, shows progress toward the extra-word
 * reward, lets the player expand the list of extra words, and pays out flying coins when the
 * counter is full. Instance and AsyPreLoad create one inactive copy from the prefab, and Awake
 * caches its child objects. OnEnable plays the entry tweens and calls RefreshExtraWord, which
 * labels the close button CLAIM or CLOSE depending on ExtraWordDao.IsFull. A click goes through
 * OnButtonClickClose to AdsCallBack, which either claims coins through CreateLargeCoins or starts
 * PlayClose. The isLock and isClosing flags block clicks and Escape while those run, and Update
 * animates the list panel that OnButtonDropDown toggles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ExtraWords : MonoBehaviour
{
    private static ExtraWords _instance;

    private GameObject PanelImage;
    private GameObject ExtraWordsImage;
    private GameObject ExtraWordButton;

    private GameObject ExtraWordsText;

    private GameObject HelpButton;
    private GameObject CloseButton;
    private GameObject FoundText;
    /// <summary>
    /// isStop pauses the Update scale animation, isDeploy gives its direction (true expands), and
    /// scaleY is the panel's current vertical scale from 0 to 1.
    /// </summary>
    private bool isStop = true;
    private bool isDeploy = false;
    private float scaleY = 0;

    private GameObject ExtraWordAni;
    private GameObject CollectionBgImage;
    private GameObject ChildBgImage;
    private GameObject CoinImage;
    private GameObject CoinText;
    private GameObject FoundImage;
    private GameObject BackGround;

    private float duration = 0.5f;
    public AnimationCurve showCurve;
    public AnimationCurve hideCurve;
    /// <summary>
    /// Set only in Start, which Unity runs after the first OnEnable, so the button entry animations
    /// in OnEnable are skipped on the very first enable.
    /// </summary>
    private bool isEnable = false;
    private bool isClosing = false;
    public float delayTimer = 1f;

    /// <summary>
    /// True while a claim or close is running; OnButtonClickClose ignores clicks until OnEnable or
    /// the coin callback clears it.
    /// </summary>
    private bool isLock = false;
    public AnimationCurve FlyGoldCurve;
    [SerializeField]
    private GameObject AdsButton;

    public static ExtraWords Instance
    {
        get 
        {
            // Looks for a copy already in the scene, and only if none exists instantiates the
            // prefab, which is left inactive until a caller shows it.
            if (_instance == null)
            {
                _instance = FindObjectOfType<ExtraWords>();
                if (_instance == null)
                {
                    _instance =
                        Instantiate(
                            ResourceManager.LoadMono<ExtraWords>("Prefab/Canvas", "ExtraWordsCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }
    
    public static IEnumerator AsyPreLoad()
    {
        // When an instance already exists, the coroutine finishes at once with nothing to load.
        if (_instance == null)
        {
            bool wait = true;
            string path = "Prefab/Canvas/ExtraWordsCanvas";
            AsynResourceLoader.Instance.Load<ExtraWords>(path,(ExtraWords obj) =>
            {
                // Checked again inside the callback because Instance may have created a copy while
                // the asynchronous load was running.
                if (_instance == null)
                {
                    _instance = Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });
            // Yields one frame at a time until the load callback clears the flag, so a caller that
            // yields on this coroutine resumes only after the instance exists.
            while (wait)
            {
                yield return null;
            }
        }
    }

    void Awake()
    {
        // Only the component that claims the static instance runs Initialize, so a second copy
        // never caches its own children.
        if (_instance == null)
        {
            _instance = this;
            Initialize();
        }
    }

    void Initialize()
    {
        var canvas = GetComponent<Canvas>();
        if (canvas != null)
        {
            canvas.worldCamera = Camera.main;
        }

        // Each path below must exist in the prefab hierarchy, or Find returns null and reading
        // gameObject throws.
        if (CloseButton == null)
        {
            CloseButton = transform.Find("CloseButton").gameObject;
        }
        if (HelpButton == null)
        {
            HelpButton = transform.Find("HelpButton").gameObject;
        }
        if (FoundText == null)
        {
            FoundText = transform.Find("Canvas").Find("FoundImage").Find("FoundText").gameObject;
        }
        if (CoinImage == null)
        {
            CoinImage = transform.Find("Canvas").Find("FoundImage").Find("CoinImage").gameObject;
        }
        if (CoinText == null)
        {
            CoinText = transform.Find("Canvas").Find("FoundImage").Find("CoinText").gameObject;
        }

        if (PanelImage == null)
        {
            PanelImage = transform.Find("PanelImage").gameObject;
        }
        if (ExtraWordsImage == null)
        {
            ExtraWordsImage = PanelImage.transform.Find("ExtraWordsImage").gameObject;
        }
        if (ExtraWordButton == null)
        {
            ExtraWordButton = transform.Find("ExtraWordButton").gameObject;
        }
        if (ExtraWordsText == null)
        {
            ExtraWordsText = PanelImage.transform.Find("ExtraWordsText").gameObject;
        }
        if (ExtraWordAni == null)
        {
            // The animation object is created once, parented under the extra-word button, and
            // handed to ThemesUIGamePlay before SwitchingAniThemes is called.
            ExtraWordAni =
                (GameObject) Instantiate(ResourceManager.LoadObject("Prefab", "ExtraWordAnimation"));
            ExtraWordAni.transform.SetParent(ExtraWordButton.transform);
            ExtraWordAni.transform.localScale = Vector3.one;
            ExtraWordAni.transform.localPosition = new Vector3(0f, -71f, 0f);
            ThemesUIGamePlay.Instance.ExtraWord = ExtraWordAni;
            ThemesUIGamePlay.Instance.SwitchingAniThemes();
        }
        if (FoundImage == null)
        {
            FoundImage = transform.Find("Canvas").Find("FoundImage").gameObject;
        }
        if (BackGround == null)
        {
            BackGround = transform.Find("BackGround").gameObject;
        }
        if (CollectionBgImage == null)
        {
            CollectionBgImage = transform.Find("CollectionBgImage").gameObject;
        }
    }

    void Start()
    {
        isEnable = true;
    }

    void OnEnable()
    {
        // Skipped on the first enable (see isEnable), so the button group entry animations play
        // only when the panel is reopened.
        if (isEnable)
        {
            Aux_BtnAni.grpIn("ExtraButton");
            Aux_BtnAni.grpIn("ExtraAds");
        }

        isClosing = false;
        if (Screen.width == 1440 && Screen.height == 2960)
        {
            HelpButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-286, 628);
            ChildBgImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -50);
        }
        // The collection background is set to y = 200 and then tweened to y = -75; PlayClose
        // tweens it back to 200.
        var rectTransform = CollectionBgImage.GetComponent<RectTransform>();
        {
            Vector2 anchoredPosition3D = rectTransform.anchoredPosition3D;
            anchoredPosition3D.y = 200;
            rectTransform.anchoredPosition3D = anchoredPosition3D;
        }

        rectTransform.DOAnchorPosY(-75, duration).SetEase(showCurve);

        var spineAniEx = ExtraWordAni.GetComponent<Spine.Unity.SkeletonAnimation>();
        // The first animation plays once, and the looping one is queued on the same track to
        // follow it with no delay.
        spineAniEx.AnimationState.SetAnimation(0, "rc", false);
        spineAniEx.AnimationState.AddAnimation(0, "xh", true, 0f);

        RefreshExtraWord();
        FoundImage.GetComponent<FoundImage>().RefreshFound();

        // Rotation, scale and position are reset first because the close and refresh animations
        // may have left FoundImage changed, and UI_FoundMove is then restarted from time 0.
        FoundImage.transform.rotation = Quaternion.Euler(Vector3.zero);
        FoundImage.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        FoundImage.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-74, 19);
        var anima = FoundImage.GetComponent<Animation>();
        anima["UI_FoundMove"].time = 0;
        anima["UI_FoundMove"].speed = 1;
        anima.clip = anima["UI_FoundMove"].clip;
        anima.Play();

       
        MyDotweenAdd.FadeFrom(BackGround, 0f, 0.5f);
        // Unlocks the buttons that AdsCallBack locked before the previous close.
        isLock = false;
    }

    public void CreateLargeCoins(GameObject target, int totalCoin, Action endCall = null)
    {
        // With gold doubling, two full bursts are launched, the second after a random 0.25 to 0.4
        // s delay, and only the second gets endCall. For 100 coins that makes 10 flying coins of
        // 20 each, 200 in total.
        if (GameData.isGoldDouble)
        {
            DoCreateLargeCoins(target, totalCoin);
            
            this.delayCall(() =>
            {
                DoCreateLargeCoins(target, totalCoin, endCall);
            }, UnityEngine.Random.Range(0.25f, 0.4f));
        }
        else
        {
            DoCreateLargeCoins(target, totalCoin, endCall);
        }
    }
    
    public void DoCreateLargeCoins(GameObject target, int totalCoin, Action endCall = null)
    {
        GameObject goldFly = (GameObject) ResourceManager.LoadObject("Prefab", "CoinImage");

        var flyTime = 0f;
        const int count = 5;
        var coinIndex = 0;
        // Integer division: each of the 5 coins adds totalCoin / 5 rounded down, so 100 gives 20
        // per coin.
        var splitCoin = totalCoin/count;
        for (int i = 0; i < count; i++)
        {
       
        // Each coin's flight time is a random 0.72 to 0.88 s (0.8 times 0.9 to 1.1).
        flyTime = UnityEngine.Random.Range(0.9f, 1.1f) * 0.8f;

        GameObject flyGold;
        flyGold = Instantiate(goldFly);
        flyGold.transform.position = target.transform.position;
        flyGold.transform.SetParent(target.transform.parent.parent);
        flyGold.transform.localScale = Vector3.one;
        
        // A pooled fire effect is attached to follow the coin, and sortingOrder 4 sets where it is
        // drawn among sorted renderers.
        Transform tmpFire = PoolMaster.GetInstance().SpawnItem(PoolType.PSFire, flyGold.transform.position, Quaternion.identity);
        PoolMaster.GetInstance().SetFollowTarget(tmpFire, flyGold.transform);
        tmpFire.localScale = Vector3.one;
        tmpFire.GetComponent<Renderer>().sortingOrder = 4;

        Vector3[] path = new Vector3[4];
        path[0] = flyGold.transform.position;
        path[3] = CommonUIManager.Instance.coinBoxBtt.GetCoinBoxButtonPosition();

        var center = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f)); //中心点
        center.Normalize(); //中心点归一化代表方向

        // The path runs from the start point to a random point 220 to 520 units away in a random
        // direction, then to halfway toward the coin box passed through rotateZ with a ±15 angle,
        // and ends at the coin box button.
        path[1] = path[0] + center * UnityEngine.Random.Range(220f, 520f);
        path[2] = path[1] + ((path[3] - path[1]) * 0.5f).rotateZ(UnityEngine.Random.Range(-15f, 15f));

        var tweener = flyGold.transform.DOPath(path, flyTime,
            PathType.CatmullRom, PathMode.Full3D, 10).SetEase(FlyGoldCurve);

        flyGold.transform.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(-45f, 45f));
        // Picks +1 or -1 so the added y spin of up to 90 degrees goes either way.
        var randomRotation = UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1;
        var rot = Vector3.zero;
        rot.y = UnityEngine.Random.Range(0f, 90f) * randomRotation;
        flyGold.transform.DORotate(rot, flyTime, RotateMode.LocalAxisAdd);
        // coinIndex is one local shared by all five completion callbacks, so endCall fires exactly
        // once, when the fifth coin lands.
        tweener.OnComplete(() =>
        {
            Destroy(flyGold.gameObject);
            MonoSingleton<GameData>.Instance.AddGold(splitCoin);
            coinIndex++;
            if (coinIndex == count && endCall != null)
            {
                endCall();
            }
        });
        }
    }

    public void RefreshExtraWord()
    {
        // When the counter is full, the close button becomes the claim button and the coin box is
        // raised to front order 6 so the coins fly to a visible target.
        if (ExtraWordDao.IsFull())
        {
            CloseButton.GetComponentInChildren<Text>().text = "CLAIM";
            CommonUIManager.Instance.coinBoxBtt.ShowToFrontOrder(6);
            // The double-reward ads button is shown only when a video is available and the
            // double-ads state is Open or READDY. The claim button then moves to x = -181 beside
            // it; otherwise it is centred at x = 0.
            if (AdProviderCaptain.getInstance().HasVideo()
                && (SDKInfo.Inst._doubleAdsState == DoubleAdsState.Open || SDKInfo.Inst._doubleAdsState == DoubleAdsState.READDY))
            {
                AdsButton.SetActive(true);
                var positionCLOSE = CloseButton.transform as RectTransform;
                var pos = positionCLOSE.anchoredPosition;
                pos.x = -181;
                positionCLOSE.anchoredPosition = pos;
            }
            else
            {
                AdsButton.SetActive(false);
                var positionCLOSE = CloseButton.transform as RectTransform;
                var pos = positionCLOSE.anchoredPosition;
                pos.x = 0;
                positionCLOSE.anchoredPosition = pos;
            }
                
                
        }
        else
        {
            CloseButton.GetComponentInChildren<Text>().text = "CLOSE";
            // When not full, the button is reset to a plain close button with its onGui entry
            // cleared and the coin box dropped back from the front.
            Common_Expand.onGui(CloseButton.gameObject).Clear();
            CommonUIManager.Instance.coinBoxBtt.CancelShowToFront();
            AdsButton.SetActive(false);
            var positionCLOSE = CloseButton.transform as RectTransform;
            var pos = positionCLOSE.anchoredPosition;
            pos.x = 0;
            positionCLOSE.anchoredPosition = pos;
        }
    }


    void OnDisable()
    {
        CommonUIManager.Instance.coinBoxBtt.CancelShowToFront();
    }

    /// <summary>
    /// Reverses OnEnable. The object is deactivated only in the completion callback of the 0.5 s
    /// background fade, which also restores alpha to 1 so the next FadeFrom in OnEnable fades up to
    /// full opacity.
    /// </summary>
    void PlayClose()
    {
        CommonUIManager.Instance.coinBoxBtt.CancelShowToFront();
        if (SDKBridge.GetInstance().FloatingWindowBanner())
        {
            AdProviderCaptain.getInstance().HideAds_Banner();
        }
        CollectionBgImage.GetComponent<RectTransform>().DOAnchorPosY(200, duration).SetEase(hideCurve);
        var spineAniEx = ExtraWordAni.GetComponent<Spine.Unity.SkeletonAnimation>();
        spineAniEx.AnimationState.SetAnimation(0, "tc", false);

        Aux_BtnAni.grpOut("ExtraButton");
        Aux_BtnAni.grpOut("ExtraAds");

        var anima = FoundImage.GetComponent<Animation>();
        anima["UI_FoundMoveOut"].time = 0;
        anima["UI_FoundMoveOut"].speed = 1;
        anima.clip = anima["UI_FoundMoveOut"].clip;
        anima.Play();
        MyDotweenAdd.FadeTo(BackGround, 0f, 0.5f);
        MyDotweenAdd.FadeTo(BackGround, 0f, 0.5f,Ease.Linear,()=>
        {
            BackGround.GetComponent<CanvasGroup>().alpha = 1f;
            gameObject.SetActive(false);
        });
    }

    public void OnExHelpClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        EwUIManager.Instance.Show(true);
    }

    public int calcExtraCoin(int rewardCount)
    {
        // The coin amount is the gold value of the config entry that GetReward returns for the
        // given reward count.
        return ExtraWordConfig.Instance.GetReward(rewardCount).gold;
    }

    public void OnButtonClickClose(bool isAds)
    {
        if (isLock)
        {
            return;
        }
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        // Cleared here so that AdsCallBack acts only on the first of the ad success or failure
        // callbacks.
        GameData.isAdsCalled = false;
        if (isAds)
        {
            SDKBridge.GetInstance().Analytic(AnalyticConstant.REWARD_EXTRA_WORD);
            SDKBridge.GetInstance().Analytic(AnalyticConstant.CLICK_EXTRA_WORD_DOUBE);
            // Both the success and failure callbacks end in AdsCallBack, and the flag tells it
            // whether to double the gold.
            AdProviderCaptain.getInstance().ShowAds_Video(() =>
                {
                    AdsCallBack(true);
                }, () =>
                {
                    AdsCallBack(false);
                });
        }
        else
        {
            AdsCallBack(false);
        }
    }

    void AdsCallBack(bool isAds)
    {
        // GameData.isAdsCalled is a static flag shared with GoldCoinUIManager, so each click is
        // paid or closed only once.
        if (GameData.isAdsCalled)
        {
            return;
        }

        GameData.isAdsCalled = true; 
        if (ExtraWordDao.IsFull())
        {
            // The panel stays locked until the last flying coin lands and the coin callback clears
            // isLock.
            isLock = true;
            PlayUIManager.Instance.bottle.PlayStayAni();
            // Gold is read before ExtraWordDao.GetReward runs, and the buttons refresh after it. A
            // config value of 25 pays 25, or 50 after an ad.
            var gold = calcExtraCoin(MonoSingleton<GameData>.Instance.ExtraWord.RewardCount);
            if (isAds)
            {
                gold *= 2;
            }
            else
            {
                SDKBridge.GetInstance().Analytic(AnalyticConstant.CLICK_EXTRA_WORD_CLAIM);
            }
            Debug.Log("是否广告：" + isAds + " -> 总金币：" + gold);
            CreateLargeCoins(CoinImage, gold, () =>
            {
                isLock = false;
            });
            var anima = FoundImage.GetComponent<Animation>();
            anima["UI_FoundRefresh"].time = 0;
            anima["UI_FoundRefresh"].speed = 1;
            anima.clip = anima["UI_FoundRefresh"].clip;
            anima.Play();
            ExtraWordDao.GetReward();
            RefreshExtraWord();
        }
        else
        {
            // When the counter is not full, the button acts as close: the bottle's extra-word flag
            // is cleared and the panel is locked until it is enabled again.
            PlayUIManager.Instance.bottle.isExtraWord = false;
            isLock = true;
            isClosing = true;
            PlayClose();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput && !isClosing)
        {
            // Escape closes the panel only when no reward is pending, so a full counter has to be
            // claimed with the button.
            if (!ExtraWordDao.IsFull())
            {
                PlayUIManager.Instance.bottle.isExtraWord = false;
                isLock = true;
                isClosing = true;
                PlayClose();
            }
        }

        if (isStop)
        {
            return;
        }
        if (isDeploy)
        {
            // At 5 per second the panel takes 0.2 s to grow from 0 to 1, and the word list is
            // filled only once it is fully open.
            scaleY += Time.deltaTime * 5;
            if (scaleY > 1)
            {
                scaleY = 1;
                isStop = true;
                CreateExtraWord();
            }
        }
        else
        {
            // scaleY is exactly 1 only on the first collapsing frame after a full expand, so the
            // text is cleared once, just before shrinking starts.
            if (scaleY == 1)
            {
                ExtraWordsText.GetComponent<Text>().text = string.Empty;
            }
            scaleY -= Time.deltaTime * 5;
            // Once the panel is below half height, the close and ads buttons that were hidden on
            // expand are animated back in.
            if (scaleY < 0.5f)
            {
                CloseButton.GetComponent<Aux_BtnAni>().ui_in();
                if (AdsButton.activeInHierarchy)
                {
                    AdsButton.GetComponent<Aux_BtnAni>().ui_in();
                }
            }
            if (scaleY < 0)
            {
                scaleY = 0;
                isStop = true;
            }
        }
        PanelImage.transform.localScale = new Vector3(1, scaleY, 1);
    }

    public void OnButtonDropDown()
    {
        var spineAniEx = ExtraWordAni.GetComponent<Spine.Unity.SkeletonAnimation>();
        spineAniEx.AnimationState.SetAnimation(0, "dj", false);
        isStop = false;
        // Flipping the direction mid-animation reverses the scale from its current value. The
        // buttons are hidden only when expanding from a fully closed panel.
        isDeploy = !isDeploy;
        if (scaleY == 0)
        {
            CloseButton.GetComponent<Aux_BtnAni>().ui_out();
            if (AdsButton.activeInHierarchy)
            {
                AdsButton.GetComponent<Aux_BtnAni>().ui_out();
            }
        }
    }

    public void CreateExtraWord()
    {
        ExtraWordsText.GetComponent<Text>().text = string.Empty;
        // Each extra word from CreateGameLevel is appended followed by three spaces.
        foreach (var item in CreateGameLevel.Instance.extraWords)
        {
            ExtraWordsText.GetComponent<Text>().text += string.Format("{0}   ", item);
        }
    }
}
