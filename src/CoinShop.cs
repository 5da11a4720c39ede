/*
 * Keeps the coin shop canvas as one lazily created instance and controls opening, closing and
 * which shop variant is shown. The instance comes from a scene lookup, from a synchronous prefab
 * load in Instance, or from an asynchronous preload in AsyPreLoad, and each new copy starts
 * inactive. Enabling it picks the holiday or normal page using the SDK holiday check and resets
 * the per-visit flags. Closing with Escape slides the shop out and may then offer a rewarded
 * video.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CoinShop : MonoBehaviour
{
    private static CoinShop _instance;

    private bool isClosing;

    public GameObject Scaler;

    [NonSerialized]
    public bool hasBuySomeThing;

    public GameObject normalShop;

    public GameObject christmasShop;

    public GameObject clip;

    public GameObject christmasClip;

    public static CoinShop Instance
    {
        get
        {
            if (_instance == null)
            {
                // A shop already in the scene is reused before the prefab is loaded. A fresh copy
                // stays inactive until it is shown.
                _instance = UnityEngine.Object.FindObjectOfType<CoinShop>();
                if (_instance == null)
                {
                    _instance = UnityEngine.Object.Instantiate(ResourceManager.LoadMono<CoinShop>("Prefab/Canvas", "CoinShopCanvas"));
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
            string path = "Prefab/Canvas/CoinShopCanvas";
            AsynResourceLoader.Instance.Load(path, delegate (CoinShop obj)
            {
                // This is checked again because Instance may have created the shop while the load
                // was running, in which case the loaded prefab is not instantiated.
                if (_instance == null)
                {
                    _instance = UnityEngine.Object.Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });
            // Yields one frame at a time until the load callback clears the flag.
            while (wait)
            {
                yield return null;
            }
        }
    }

    private void Awake()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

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

    private void Update()
    {
        // isClosing blocks repeated close calls while the slide-out runs. OnEnable resets it on
        // the next opening.
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput && !isClosing)
        {
            OnButtonClose(DoPlaySound: false);
        }
    }

    private void OnButtonClose(bool DoPlaySound)
    {
        if (DoPlaySound)
        {
            MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        }
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
        Aux_BtnAni.grpOut("CoinButton", null);
        isClosing = true;
        // The reward panel is offered 0.3 s after closing only when nothing was bought this visit,
        // the player has no valid VIP and a video ad is ready.
        if (!hasBuySomeThing && !MonoSingleton<GameData>.Instance.VipData.valid && AdProviderCaptain.getInstance().HasVideo())
        {
            Function.delayCall(delegate
            {
                AdsRewardPanel.Instance.Show();
            }, 0.3f);
        }
    }

    private void OnEnable()
    {
        hasBuySomeThing = false;
        isClosing = false;
        if (SDKBridge.GetInstance().isChristmas())
        {
            normalShop.SetActive(false);
            christmasShop.SetActive(true);
            clip.SetActive(value: false);
            christmasClip.SetActive(value: true);
        }
        else
        {
            normalShop.SetActive(true);
            christmasShop.SetActive(false);
            clip.SetActive(value: true);
            christmasClip.SetActive(value: false);
        }
    }
}
