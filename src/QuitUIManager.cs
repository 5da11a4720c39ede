/*
 * Runs a quit dialog that exists once per scene and can be reached from anywhere. Instance returns
 * a copy already in the scene or else makes a hidden copy of the QuitCanvas prefab, and AsyPreLoad
 * does the same through the async loader. Enabling the dialog reveals its two buttons one at a
 * time in random order. Close slides the Scaler child out and sets flags on StartUIManager; OK
 * does the same and then asks the SDK bridge to quit 0.3 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Fenrirel;
using DG.Tweening;

public class QuitUIManager : MonoBehaviour
{
    private static QuitUIManager _instance;
    /// <summary>
    /// Lookup order is the cached instance, then a scene search, then a new prefab copy that is
    /// deactivated right after it is made, so it stays hidden until something shows it.
    /// </summary>
    public static QuitUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<QuitUIManager>();
                if (_instance == null)
                {
                    _instance = Instantiate<QuitUIManager>(ResourceManager.LoadMono<QuitUIManager>("Prefab/Canvas", "QuitCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Coroutine for callers to yield on. It does nothing if an instance already exists; the
    /// callback checks again because Instance or Awake may have set one while the load was pending.
    /// </summary>
    public static IEnumerator AsyPreLoad()
    {
        if (_instance == null)
        {
            bool wait = true;
            string path = "Prefab/Canvas/QuitCanvas";
            AsynResourceLoader.Instance.Load<QuitUIManager>(path, (obj) => {
                if (_instance == null)
                {
                    _instance = QuitUIManager.Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });
            // Checks once per frame until the load callback clears wait; if the callback never
            // runs, this coroutine never finishes.
            while (wait)
            {
                yield return null;
            }
        }
    }

    void Awake()
    {
        // Only the first instance to wake becomes the shared one; later copies still run
        // Initialize but do not replace it.
        if (_instance == null)
        {
            _instance = this;
        }
        Initialize();
    }

    public GameObject CloseButton;
    public GameObject OKButton;

    private GameObject scaler;
    public GameObject Scaler
    {
        get
        {
            // The child is looked up by name once and cached; if no child is named "Scaler", Find
            // returns null and reading gameObject throws.
            if (scaler == null)
            {
                scaler = transform.Find("Scaler").gameObject;
            }
            return scaler;
        }
    }

    void Initialize()
    {

    }
    private List<GameObject> buttons = new List<GameObject>();

    void OnEnable()
    {
        // Each enable empties the list and hides both buttons, so the random reveal starts over
        // every time the dialog opens.
        buttons.Clear();
        CloseButton.SetActive(false);
        OKButton.SetActive(false);

        buttons.Add(CloseButton);
        buttons.Add(OKButton);

        StartCoroutine(RandomShowButton());
    }

    /// <summary>
    /// Each pass shows a random remaining button, waits 0.1 s, then drops it from the list; with
    /// two buttons the second appears 0.1 s after the first.
    /// </summary>
    IEnumerator RandomShowButton()
    {
        while (buttons.Count > 0)
        {
            int  index = UnityEngine.Random.Range(0,buttons.Count);
            buttons[index].SetActive(true);
            yield return new WaitForSeconds(0.1f);
            buttons.RemoveAt(index);
        }
    }

    public void CloseButtonClick()
    {
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
        Aux_BtnAni.grpOut("QuitButton", null);

        // These three StartUIManager fields are set on every close, including the close done by
        // OkButtonClick.
        StartUIManager.Instance.mode = "Show";
        StartUIManager.Instance.timer = 0.5f;
        StartUIManager.Instance.isFlag = true;
    }

    public void OkButtonClick()
    {
        CloseButtonClick();
        // The quit call waits 0.3 s so the close animation started just above can run before it.
        Common_Expand.delayCall(this,()=>{
            SDKBridge.GetInstance().callActivity("quit");
        },0.3f);
    }

    private static Action wa;

    /// <summary>
    /// Only moves Scaler in or out; the active state of the GameObject is left unchanged.
    /// </summary>
    public void Show(bool value)
    {
        if(value)
        {
            UIMovement.GetInstance().UI_MyMoveIn(Scaler);
        }
        else
        {
            UIMovement.GetInstance().UI_MyMoveOut(Scaler);
        }
    }
}
