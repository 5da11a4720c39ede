/*
 * Connects the game to the Android side for ads, purchases and subscriptions, analytics, feedback
 * and screenshot sharing. GetInstance creates one hidden instance that persists across scenes.
 * Outgoing calls resolve the current Unity activity and its sdkPresenter field, and both are null
 * outside Android, so calls there do nothing or return false. Most void calls are posted to the
 * Android UI thread, while the bool queries and Analytic call the presenter directly. Results
 * arrive through string-taking methods such as Message, Restore, IapSubsInfos and
 * UpdatePigChapters, which update state and run the callbacks stored by the matching request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 与Android 交互，会根据SDKPresenter 中的方法，发送里面定义好的消息，调用对应的方法
/// 
/// SDKBridge用来管理与SDK的交互，比如调用Java方法，开启插页广告
/// 尽量是与SDK交互的代码都写到这里来，其他类通过调用公共方法来使用相关功能
/// 
/// 各种调用SDK的方法写在这里：而不是直接在具体实例里调用sdkManager的方法
/// </summary>
public class SDKBridge : MonoBehaviour
{
    private const string LOG_EVENT_FIREBASE = "logEventFirebase";

    private const string IS_INTERSTITIAL_LOADED = "isInterstitialLoaded";
    private const string IS_INTERSTITIAL_CD_RIGHT = "isInterstitialCdRight";
    private const string IS_REWARD_VIDEO_LOADED = "isRewardVideoLoaded";
    private const string SHOW_REWARD_AD = "showRewardAd";
    private const string SHOW_INTERSTITIAL_AD = "showInterstitialAd";
    private const string SHOW_INTERSTITIAL_AD_IMMEDIATELY = "showInterstitialAdImmediately";
    private const string FEED_BACK = "feedback";

    private const string SHOW_SMALL_BANNER = "showSmallBannerAd";
    private const string SHOW_LARGE_BANNER = "showLargeBannerAd";
    private const string HIDE_BANNER = "hideBannerAd";

    private const string SHUFFLE_AD_ENABLED = "shuffleAdEnabled";
    private const string HINT_AD_ENABLED = "hintAdEnabled";
    private const string FLOATING_WINDOW_BANNER = "floatingWindowBanner";
    /// <summary>
    /// 发送 Android 消息、接收 Android 消息
    /// </summary>
    private static SDKBridge instance = null;
    /// <summary>
    /// 订阅商品ID集合
    /// </summary>
    private static HashSet<string> _subPIds = new HashSet<string>();
    /// <summary>
    /// 活动对象
    /// </summary>
    private AndroidJavaObject _activity;
    /// <summary>
    /// 与 Android 交互的类
    /// </summary>
    private AndroidJavaObject _sdkPresenter;

    public static System.Action onSubInfoChangeEvent;

    public bool hasReadIapInfo = false;

    public List<string> _restorePIds = new List<string>();
    public IapInfoDomain iapInfo = new IapInfoDomain();

    /// <summary>
    /// Lazily creates the singleton on a GameObject that is hidden from the hierarchy and kept
    /// across scene loads, so callbacks stored on it survive scene changes. It creates a
    /// GameObject, so it must run on Unity's main thread.
    /// </summary>
    public static SDKBridge GetInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("SDKManager");
            go.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(go);
            instance = go.AddComponent<SDKBridge>();
            Common_Expand.isTimeLock("ShowAds_Interstitial", 0.1f);
        }
        return instance;
    }

    ///------↓属性------

    /// <summary>
    /// 从当前活动中获取 sdkPresenter
    /// </summary>
    /// <value>The sdk presenter.</value>
    private AndroidJavaObject SdkPresenter
    {
        // The activity's sdkPresenter field is read again on every access, so _sdkPresenter does
        // not act as a cache. If the read throws, the exception is written to the console and the
        // last value that was read successfully, possibly null, is returned.
        get
        {
            if (Activity == null)
            {
                return null;
            }
            try
            {
                _sdkPresenter = Activity.Get<AndroidJavaObject>("sdkPresenter");
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
            }
            return _sdkPresenter;
        }
    }

    /// <summary>
    /// 获取当前活动
    /// </summary>
    /// <value>The activity.</value>
    private AndroidJavaObject Activity
    {
        // The activity is resolved once through UnityPlayer.currentActivity and then cached. On
        // any other platform this returns null without caching anything, which is why every bridge
        // call is a no-op in the editor.
        get
        {
            if (_activity == null)
            {
                AndroidJavaClass _unityPlayer =
                    Application.platform == RuntimePlatform.Android
                        ? new AndroidJavaClass("com.unity3d.player.UnityPlayer")
                        : null;
                if (_unityPlayer == null)
                {
                    return null;
                }
                _activity = _unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }

            return _activity;
        }
    }

    /// <summary>
    /// 在ui线程中执行
    /// </summary>
    /// <param name="r"></param>
    private void RunOnUIThread(AndroidJavaRunnable r)
    {
        // Exceptions raised while posting the runnable, including one from a null Activity, are
        // swallowed. Exceptions thrown later inside the runnable on the UI thread are not caught
        // here.
        try
        {
            Activity.Call("runOnUiThread", r);
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// IAP订阅信息
    /// </summary>
    /// <param name="infoStr"></param>
    void IapSubsInfos(string infoStr)
    {
        // A malformed string leaves the previous iapInfo in place. hasReadIapInfo still becomes
        // true and listeners are still notified, so readers treat the read as finished either way.
        try
        {
            iapInfo = JsonUtility.FromJson<IapInfoDomain>(infoStr);
        }
        catch (System.Exception)
        {
        }
        hasReadIapInfo = true;
        if (onSubInfoChangeEvent != null) {
            onSubInfoChangeEvent();
        }
    }

    //------↓购买接口------

    System.Action<string> _onRestoreFun;
    private System.Action iabEndfun;
    System.Action<string> _onFinishBuyFun;

    /// <summary>
    /// Handles a finished purchase of pId. If pId was requested through SubByProductId, its
    /// subscription entry is created when absent and marked auto-renewing before the buy callback
    /// runs, so the callback and the change listeners both see the updated iapInfo. Ordinary
    /// products only trigger the callback.
    /// </summary>
    void Message(string pId)
    {
        if (_subPIds.Contains(pId))
        {
            SubInfoDomain subInfo = iapInfo.GetSubInfoByPId(pId);
            if (subInfo == null)
            {
                subInfo = new SubInfoDomain();
                iapInfo.subs.Add(subInfo);
                subInfo.id = pId;
            }
            subInfo.autoRenewing = true;
        }
        if (_onFinishBuyFun != null)
        {
            _onFinishBuyFun(pId);
        }
        if (_subPIds.Contains(pId) && onSubInfoChangeEvent != null) {
            onSubInfoChangeEvent();
        }
    }
    public void SetRestoreFun(System.Action<string> fun)
    {
        _onRestoreFun = fun;
    }
    /// <summary>
    /// Each restored product id is recorded once in _restorePIds, in first-seen order. The raw
    /// string is then forwarded to the callback set by SetRestoreFun, which fires for repeated ids
    /// as well.
    /// </summary>
    void Restore(string rawStr)
    {
        Debug.Log("回购：" + rawStr);
        if (!_restorePIds.Contains(rawStr))
        {
            _restorePIds.Add(rawStr);
        }
        if (_onRestoreFun != null)
        {
            _onRestoreFun(rawStr);
        }
    }

    /// <summary>
    /// 调用 Activity 的方法
    /// </summary>
    /// <param name="funcName">Func name.</param>
    /// <param name="args">Arguments.</param>
    public void callActivity(string funcName, params object[] args)
    {
        // Returns early outside Android. Otherwise the lambda captures args and passes them to the
        // Java method on the UI thread.
        if (Activity == null)
        {
            return;
        }
        try
        {
            RunOnUIThread((() =>
            {
                Activity.Call(funcName, args);
            }));
        }
        catch
        {
        }
    }

    /// <summary>
    /// 对 SdkPresenter 调用指定的方法
    /// </summary>
    /// <param name="funcName"></param>
    /// <param name="args"></param>
    void callSdkPresenter(string funcName, params object[] args)
    {
        // SdkPresenter is checked now and read again inside the runnable, so the call goes to
        // whichever presenter exists when the UI thread runs it.
        if (SdkPresenter == null)
        {
            return;
        }
        try
        {
            RunOnUIThread((() =>
            {
                SdkPresenter.Call(funcName, args);
            }));
        }
        catch
        {
        }
    }

    /// <summary>
    /// 调用 SdkPresenter 的 logEventFirebase 方法
    /// </summary>
    /// <param name="e"></param>
    /// <param name="parameters"></param>
    public void Analytic(string e, params string[] parameters)
    {
        // Unlike callSdkPresenter, this calls the presenter on the current thread without a try
        // block, so a JNI exception reaches the caller.
        if (SdkPresenter == null)
        {
            return;
        }
        SdkPresenter.Call(LOG_EVENT_FIREBASE, e, parameters);
    }

    void BuyProduct(string product, System.Action endfun = null)
    {
        iabEndfun = endfun;
        callSdkPresenter(Java_Method.Pay, product);
    }

    /// <summary>
    /// 购买指定商品
    /// </summary>
    /// <param name="pId">商品ID</param>
    /// <param name="onFinishBuy">购买完成（包括失败）时的回调</param>
    public void BuyByProductId(string pId, System.Action<string> onFinishBuy = null)
    {
        // Only one finish callback is held. A second purchase started before the first completes
        // replaces it, and the first caller is not notified.
        _onFinishBuyFun = onFinishBuy;
        Debug.Log("buy product " + pId);
        callSdkPresenter(Java_Method.Pay, pId);
    }

    /// <summary>
    /// 订阅指定的商品
    /// </summary>
    /// <param name="pId">商品ID</param>
    /// <param name="onFinishBuy">订阅完成（包括失败）时的回调</param>
    public void SubByProductId(string pId, System.Action<string> onFinishBuy = null)
    {
        // The id stays in the static set for the rest of the process, since nothing here removes
        // it. This is how Message later recognizes it as a subscription.
        _subPIds.Add(pId);
        BuyByProductId(pId, onFinishBuy);
    }
    private void OnIAPComplete()
    {
        if (iabEndfun != null)
        {
            iabEndfun();
            iabEndfun = null;
        }
    }

    //------↓广告接口------

    System.Action interstitialCloseAction;
    System.Action rewardedAction;
    System.Action failToRewardAction;

    public void ShowAds_SmallBanner()
    {
        callSdkPresenter(SHOW_SMALL_BANNER);
    }

    public void ShowAds_LargeBanner()
    {
        callSdkPresenter(SHOW_LARGE_BANNER);
    }

    public void HideAds_Banner()
    {
        callSdkPresenter(HIDE_BANNER);
    }

    public void ShowAds_Interstitial_Immedicately(System.Action endfun_inter = null)
    {
        callSdkPresenter(SHOW_INTERSTITIAL_AD_IMMEDIATELY);
        interstitialCloseAction = endfun_inter;
    }

    /// <summary>
    /// Each call replaces interstitialCloseAction, so only the most recent caller's action is kept.
    /// </summary>
    public void ShowAds_Interstitial(System.Action endfun_inter = null)
    {
        Debug.Log("show interstitial ad");
        callSdkPresenter(SHOW_INTERSTITIAL_AD);
        interstitialCloseAction = endfun_inter;
    }

    /// <summary>
    /// 播放奖励视频广告
    /// </summary>
    /// <param name="rewardedAction"> 播放成功后需要执行的方法 </param>
    /// <param name="failToRewardAction"> 播放失败需要执行的方法 </param>
    public void ShowAds_Video(System.Action rewardedAction, System.Action failToRewardAction = null)
    {
        Debug.Log("call show reward ad");
        callSdkPresenter(SHOW_REWARD_AD);
        // The this. prefix is needed because the parameters share the field names. Both actions
        // are overwritten on every call, so passing a null fail action clears any earlier one.
        this.rewardedAction = rewardedAction;
        this.failToRewardAction = failToRewardAction;
    }

    /// <summary>
    /// 插屏广告是否已经加载 
    /// </summary>
    /// <returns></returns>
    public bool HasInterstitial()
    {
        // These readiness queries return false instead of throwing when no presenter is available,
        // so callers treat the editor and other platforms as having no ad loaded.
        if (SdkPresenter == null)
        {
            return false;
        }
        return SdkPresenter.Call<bool>(IS_INTERSTITIAL_LOADED);
    }

    public bool IsInterstitialCdRight()
    {
        if (SdkPresenter == null)
        {
            return false;
        }
        return SdkPresenter.Call<bool>(IS_INTERSTITIAL_CD_RIGHT);
    }

    /// <summary>
    /// 奖励视频广告是否已经加载
    /// </summary>
    /// <returns></returns>
    public bool HasVideo()
    {
        if (SdkPresenter == null)
        {
            return false;
        }
        return SdkPresenter.Call<bool>(IS_REWARD_VIDEO_LOADED);
    }

    /// <summary>
    /// The reward action is not cleared after it runs, so a repeated reward result runs it again
    /// until ShowAds_Video stores a new one.
    /// </summary>
    public void OnReward()
    {
        Debug.Log("reward video reward");
        if (rewardedAction != null)
        {
            rewardedAction();
        }
    }

    public void OnFailToReward()
    {
        if (failToRewardAction != null)
        {
            failToRewardAction();
        }
        Debug.Log("reward video fail to reward");
    }

    /// <summary>
    /// Expects at least two comma-separated integers, the start chapter and then the full chapter.
    /// For example, "3,10" passes 3 and 10 to the piggy bank manager, and "3" is ignored. "3,x"
    /// fails to parse and is logged to the console without changing anything. Values after the
    /// second are ignored.
    /// </summary>
    public void UpdatePigChapters(string chapters)
    {
        var values = chapters.Split(',');
        if (values.Length < 2)
        {
            return;
        }

        try
        {
            int startC = int.Parse(values[0]);
            int fullC = int.Parse(values[1]);
            MonoSingleton<PiggyBankManager>.Instance.ChapterConfigs(startC, fullC);
        }
        catch (System.Exception e)
        {
            System.Console.Write(e);
        }
    }

    bool allowPurchaseVip;
    public bool AllowPurchaseVip {
        get { return allowPurchaseVip; }
    }
    public void VipActivate(string vip) {
        // Only the exact string "1" enables VIP purchase. Values such as "true", " 1" or null
        // leave it false.
        allowPurchaseVip = vip == "1";
    }
    public bool isChristmas() {
        if (SdkPresenter == null)
        {
            return false;
        }
        // The value is queried from Java on every call rather than cached.
        var result = SdkPresenter.Call<bool>("isChristmas");
        Debug.Log("isChristmas: " + result);
        return result;
    }

    /// <summary>
    /// 分享，用户分享截图
    /// </summary>
    /// <param name="mCamera">当前画面对应的相机</param>
    /// <param name="mRect">分享图片的范围</param>
    public void Share(Camera mCamera, Rect mRect)
    {
        // The capture runs as a coroutine on the bridge instance because it has to wait for the
        // end of the frame before it reads pixels.
        StartCoroutine(CaptureByCamera(mCamera, mRect));
    }
    public static System.Collections.IEnumerator CaptureByCamera(Camera mCamera, Rect mRect)
    {
        yield return new WaitForEndOfFrame();
        string path = Application.persistentDataPath + "/";
        string name = "screen.png";
        string content = SDKInfo.Inst.ShareContent + "\r\n" + SDKInfo.Inst.APPURL;

        // Every share writes to the same screen.png under persistentDataPath, replacing the
        // previous screenshot before the share request reads it.
        string mFileName = path + name;
        // 创建一个RenderTexture对象
        RenderTexture mRender = new RenderTexture((int)mRect.width, (int)mRect.height, 0);
        // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机
        mCamera.targetTexture = mRender;
        mCamera.Render();

        //ps: -- 如果这里用rt.width, rt.height会截一张全屏图片，因为rt.width 是图片的宽度，不是提前设置的值
        //ps: 激活这个rt, 并从中中读取像素。
        RenderTexture.active = mRender;
        // The texture has no alpha channel and no mipmaps. Its size matches mRect, so the PNG is
        // mRect.width by mRect.height pixels.
        Texture2D mTexture = new Texture2D((int)mRect.width, (int)mRect.height, TextureFormat.RGB24, false);
        mTexture.ReadPixels(mRect, 0, 0);
        //ps: 如果不是设置全屏截图，这个xy坐标是相对左下角，不是相对全屏的坐标哦。测试了下，相对全屏的坐标截图会报错(ReadPixels is outside of source RenderBuffer bounds)
        mTexture.Apply();
        // 重置相关参数，以使用camera继续在屏幕上显示
        mCamera.targetTexture = null;
        RenderTexture.active = null;
        // 删除RenderTexture对象
        GameObject.Destroy(mRender);

        // 写入到指定目录
        byte[] bytes = mTexture.EncodeToPNG();
        GameObject.Destroy(mTexture);
        System.IO.File.WriteAllBytes(mFileName, bytes);

        // The call goes through GetInstance because the coroutine is static. The Java share method
        // receives the text, the directory and the file name as three separate strings.
        GetInstance().callSdkPresenter(Java_Method.Share, content, path, name);
    }

    /// <summary>
    /// 反馈内容，用户反馈内容
    /// </summary>
    /// <param name="content">反馈内容</param>
    public void Feedback(string content)
    {
        callSdkPresenter(FEED_BACK, content);
    }

    /// <summary>
    /// 双倍提示广告状态
    /// </summary>
    /// <returns></returns>
    public bool HintAd()
    {
        // Each of these feature flags reports false when no presenter exists, so the features stay
        // off outside Android.
        if (SdkPresenter == null)
        {
            return false;
        }
        return SdkPresenter.Call<bool>(HINT_AD_ENABLED);
    }
    /// <summary>
    /// 双倍洗牌广告状态
    /// </summary>
    /// <returns></returns>
    public bool ShuffleAd()
    {
        if (SdkPresenter == null)
        {
            return false;
        }
        return SdkPresenter.Call<bool>(SHUFFLE_AD_ENABLED);
    }

    /// <summary>
    /// 悬浮窗横幅广告状态
    /// </summary>
    /// <returns></returns>
    public bool FloatingWindowBanner()
    {
        if (SdkPresenter == null)
        {
            return false;
        }
        return SdkPresenter.Call<bool>(FLOATING_WINDOW_BANNER);
    }
}
/// <summary>
/// IAP订阅信息
/// </summary>
[System.Serializable]
public class IapInfoDomain
{
    public List<SubInfoDomain> subs = new List<SubInfoDomain>();

    /// <summary>
    /// A linear search that returns the first subscription with a matching id, or null when nothing
    /// matches or the list is empty. Message relies on that null to create a new entry.
    /// </summary>
    public SubInfoDomain GetSubInfoByPId(string pId)
    {
        var result = default(SubInfoDomain);
        for (int i = 0; i < subs.Count; i++)
        {
            if (pId == subs[i].id)
            {
                result = subs[i];
                break;
            }
        }
        return result;
    }
}

/// <summary>
/// IAP订阅信息--单个商品
/// </summary>
[System.Serializable]
public class SubInfoDomain
{
    /// <summary>
    /// 商品ID
    /// </summary>
    public string id;
    /// <summary>
    /// 订阅开启时间(毫秒)
    /// </summary>
    public long time;
    /// <summary>
    /// 是否自动续费
    /// DO NOT change this field's name!
    /// </summary>
    public bool autoRenewing;
}
