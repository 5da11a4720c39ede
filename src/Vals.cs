/*
 * Holds global tuning values as fields of a MonoBehaviour on a prefab named Vals in Resources. The
 * static Inst loads that prefab on first access and caches its component, which belongs to the
 * prefab asset rather than to a scene instance. Values cover level count, map image scaling and
 * cloud placement, ad limits and gift-pack setup, float-score colours and the sound table.
 */
using UnityEngine;

public class Vals : MonoBehaviour
{
#region global

    /// <summary>
    /// Static counters shared across the app and not stored on the prefab.
    /// </summary>
    public static int _playTimes = 0;
    public static int _menuClickTimes = 0;
    static Vals _inst = null;
    /// <summary>
    /// Throws a UnityException when the prefab is missing. After the first successful load, every
    /// access returns the cached component without loading again.
    /// </summary>
    public static Vals Inst
    {
        get
        {
            if (_inst == null)
            {
                var go = Resources.Load<GameObject>("Vals");
                if (go == null)
                    throw new UnityException("no Vals pfb");
                else
                    _inst = go.GetComponent<Vals>();
            }

            return _inst;
        }
    }

    public bool _clearSave = false;
    public int _totalLevelCount;
    public CommonCode.RefGameObject _lockClouds;
    
    [SerializeField]
    BatSprCfg[] _batSprCfg;
    public float _adsVideoAwardDelay;
    #endregion

    #region map
    public AnimationCurve _mapImgCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1f, 1f));
    /// <summary>
    /// Min is set above max here, so Dis is -2 and RandVal picks between 0 and 2.
    /// </summary>
    public ValMinMax _mapImgScale = new ValMinMax(2f, 0f);
    public ValMinMax _mapImgScaleRange = new ValMinMax(0f, 2800f);
    public float _mapCloudDis = 400f;
    public float _mapCloudRandX = 1024f;
    public float _mapCloudPosCurve = 6f;
    /// <summary>
    /// Bounds kept together so callers can read both limits, a random value, or the span of 512.
    /// </summary>
    public ValMinMax _mapCloudBackRange = new ValMinMax(512f, 1024f);
    public AnimationCurve _mapCloudFadeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1f, 1f));
    public float _mapCloudRandImgRate = 0.5f;
    public float _initStepOffect = 1024f;
    public float _mapScrollSpeed = 1f;
#endregion

#region sfx

    public float _maxEndLightlingTime = 1.0f;
#endregion

#region ads
    public int _adVideoMax = 5; //一天总共限制的次数

    // 礼物礼包(）
    public float _changeSceneAniScale;
    public int _giftStartLevel;
    public int _giftGoldLevel;
    public int _spOfferLevel;
    public Sprite[] _bookSpr;
    public GameObject _fxIceCrash;
    /// <summary>
    /// One gift-pack setup per entry. Each entry's getGiftList gives the gift ids to offer.
    /// </summary>
    public AdsGiftPack[] _adsGiftPacks;

    public Rect _adIconRect;
#endregion

    /// <summary>
    /// Colour choices for floating score labels. Their order and count are set on the prefab.
    /// </summary>
    public Color[] _floatScoreColors;

#region SND
    public  SndCfg _sndList;
#endregion
}
