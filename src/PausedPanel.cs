/*
 * Supplies the pause-screen instance, taken from the scene, loaded synchronously from a prefab, or
 * preloaded by the AsyPreLoad coroutine; instances created here start inactive. Show(true) moves
 * the "Scaler" child in, and Show(false) moves it out and may hide the banner ad. The Scaler and
 * UIManager references are looked up on first use and cached.
 */
using UnityEngine;
using System.Collections;

public class PausedPanel : MonoBehaviour
{
    
    private static PausedPanel _instance;
    private GameObject _scaler;
    private PausedUIManager _uiManager;

    public static PausedPanel Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<PausedPanel>();
                if(_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<PausedPanel>("Prefab/Canvas", "PausedCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    public static IEnumerator AsyPreLoad()
    {
        // The callback below re-checks the field because another path may have set it during the
        // load, and the loop yields one frame at a time until the load finishes.
        if (_instance == null)
        {
            bool wait = true;
            string path = "Prefab/Canvas/PausedCanvas";
            AsynResourceLoader.Instance.Load<PausedPanel>(path, (PausedPanel obj) =>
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


    private void Awake()
    {
        if(_instance == null)
        {
            _instance = this;
        }
    }

    public GameObject Scaler
    {
        get
        {
            if (_scaler == null)
            {
                // The "Scaler" child must exist, because Find returns null and .gameObject on that
                // null reference throws.
                _scaler = transform.Find("Scaler").gameObject;
            }
            return _scaler;
        }
    }

    public PausedUIManager UIManager
    {
        get
        {
            if (_uiManager == null)
            {
                _uiManager = GetComponent<PausedUIManager>();
            }
            return _uiManager;
        }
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
            // The banner is hidden only when FloatingWindowBanner returns true.
            if (SDKBridge.GetInstance().FloatingWindowBanner())
            {
                AdProviderCaptain.getInstance().HideAds_Banner();
            }
        }
    }
}
