/*
 * The VIP subscription offer. Subscribing goes through SDKBridge; the VIP data is set only when
 * the subscription callback comes back.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipBuyPanel : MonoBehaviour
{
    private static VipBuyPanel _instance;

    /// <summary>
    /// Prefers an active panel already in the scene (FindObjectOfType skips inactive ones); only
    /// when none exists is the VipBuyCanvas prefab copied, and that copy starts inactive. The
    /// result is cached for later calls.
    /// </summary>
    public static VipBuyPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<VipBuyPanel>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<VipBuyPanel>("Prefab/Canvas", "VipBuyCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    public VipGood vipGood = new VipGood();
    public Text priceText;

    private GameObject _scaler;

    public GameObject Scaler
    {
        get
        {
            // Found on first use and kept; if there is no child named Scaler, the getter throws a
            // NullReferenceException.
            if (_scaler == null)
            {
                _scaler = transform.Find("Scaler").gameObject;
            }
            return _scaler;
        }
    }

    void Awake()
    {
        // The first panel to set _instance stays, so a copy already made by Instance is not
        // replaced; the canvas renders with the main camera found at this moment.
        if (_instance == null)
        {
            _instance = this;
        }
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    public void Show()
    {
        priceText.text = "$" + vipGood.price;
        UIMovement.GetInstance().UI_MyMoveIn(Scaler);
    }

    public void OnSubscribeClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        // The panel stays open while the purchase runs; it closes in OnFinishSub when the SDK
        // calls back, or through OnCloseClick.
        SDKBridge.GetInstance().SubByProductId(vipGood.id, OnFinishSub);
    }

    private void OnFinishSub(string pId)
    {
        // pId is not compared with vipGood.id, so any callback marks the player as paying and
        // passes true for both VIP flags before the panel slides out.
        GameData.isRMBPlayer = true;
        GameData.Instance.SetVipData(true, true);
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
    }

    public void OnCloseClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
    }
}
