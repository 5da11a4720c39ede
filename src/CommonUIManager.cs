/*
 * The shared canvas under every screen: the sliding background and the top bar (settings or return
 * button, title, coin box, piggy bank icon). Created active, since every screen shows it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CommonUIManager : MonoBehaviour
{
    private static CommonUIManager _instance;

    public static CommonUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CommonUIManager>();
                if (_instance == null)
                {
                    // Unlike the other canvases, the copy is left active, since every screen shows
                    // it.
                    _instance = Instantiate(ResourceManager.LoadMono<CommonUIManager>("Prefab/Canvas", "CommonCanvas"));
                }
            }
            return _instance;
        }
    }

    public SettingsButton setBtt;
    public ReturnButton returnBtt;
    public TitleText titleText;
    public CoinBoxButton coinBoxBtt;
    public PiggyBankIcon PiggyBankIcon;
    public CommonUIBgObjManager bgObjManager;

    public RectTransform bg;
    public float bgTopPosY = 0f;
    public float bgMiddlePosY = -400f;
    public AnimationCurve bgShowCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1f, 1f));
    public AnimationCurve bgHideCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1f, 1f));

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        GetComponent<Canvas>().worldCamera = Camera.main;
        // Start state: the settings button is shown and the return button hidden. The piggy bank
        // icon's visibility is read from PiggyBankManager once, here in Awake.
        setBtt.gameObject.SetActive(true);
        returnBtt.gameObject.SetActive(false);
        PiggyBankIcon.gameObject.SetActive(MonoSingleton<PiggyBankManager>.Instance.Activated());
    }

    public void EnterStatus(CommonUIStatus status)
    {
        // Setting hides the return button and then pops the settings button in; any other status
        // does the reverse. The outgoing button's onFinish fires at once if it is already
        // inactive, so the incoming one then shows without waiting.
        if (status == CommonUIStatus.Setting)
        {
            returnBtt.ShowBttWithAni(false, () => { setBtt.ShowBttWithAni(true); });
        }
        else
        {
            setBtt.ShowBttWithAni(false, () => { returnBtt.ShowBttWithAni(true); });
        }
    }

    public void BgShowToTop(float duration)
    {
        // Moving to the top uses bgHideCurve, while moving to the middle uses bgShowCurve, because
        // BgShowMove picks the curve from isShow rather than from the position.
        BgShowMove(duration, false, bgTopPosY);
    }

    public void BgShowToMiddle(float duration)
    {
        BgShowMove(duration, true, bgMiddlePosY);
    }

    public void BgShowMove(float duration, bool isShow, float posY, Action onFinish = null)
    {
        // Kills any running background move so only the newest one drives the position. The killed
        // move's OnComplete, and with it its onFinish, does not run.
        bg.DOKill();
        bg.DOAnchorPosY(posY, duration).SetEase(isShow ? bgShowCurve : bgHideCurve).OnComplete(() =>
        {
            if (onFinish != null)
            {
                onFinish();
            }
        });
    }

    public void EnableClick(bool enable)
    {
        // Disables only the Button components, so all four buttons stay visible but ignore clicks.
        setBtt.GetComponent<Button>().enabled = enable;
        returnBtt.GetComponent<Button>().enabled = enable;
        coinBoxBtt.GetComponent<Button>().enabled = enable;
        PiggyBankIcon.GetComponent<Button>().enabled = enable;
    }

    // The butterfly's coins fly from `from` into the coin box.
    public void AniCoin(GameObject from, Action endCall)
    {
        CreateGameLevel.Instance.CreateFlyCoins(false, transform, from.transform.position, endCall, GameData.Instance.bufferflyCoin, 3);
    }
}
