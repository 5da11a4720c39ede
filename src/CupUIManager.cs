/*
 * Singleton controller for a canvas with three buttons, each playing a click sound and passing the
 * Scaler child to UIMovement's move-out; one also opens SDKInfo's app URL, and another shows
 * BadReviewPanel 0.3 seconds later. The instance comes from the scene, from a synchronous prefab
 * load in Instance, or from the AsyPreLoad coroutine, and loaded copies start inactive. Start and
 * OnEnable together play a sound each time the canvas is shown.
 */
using UnityEngine;
using System.Collections;

public class CupUIManager : MonoBehaviour
{
    private static CupUIManager _instance;
    public static CupUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CupUIManager>();
                if (_instance == null)
                {
                    _instance = Instantiate<CupUIManager>(ResourceManager.LoadMono<CupUIManager>("Prefab/Canvas", "CupCanvas"));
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
            string path = "Prefab/Canvas/CupCanvas";
            AsynResourceLoader.Instance.Load<CupUIManager>(path, (obj) =>
            {
                // Rechecked because Instance may have created a copy while the load was pending.
                if (_instance == null)
                {
                    _instance = Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });
            // Yields one frame at a time until the load callback has run.
            while (wait)
            {
                yield return null;
            }
        }
    }

    private GameObject scaler;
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

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }
    private bool _init = false;
    void Start()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
        _init = true;
        LevelSounds.Instance.PlayAudio("win_star_show");
    }

    void OnEnable()
    {
        // The first activation runs OnEnable before Start, so the flag limits that showing to one
        // sound, the one played by Start.
        if(_init)
            LevelSounds.Instance.PlayAudio("win_star_show");
    }

    public void OnApplaudButton()
    {
        LevelSounds.Instance.PlayAudio("btn_click");   
        Application.OpenURL(SDKInfo.Inst.APPURL);
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
    }

    public void OnNoApplaudButton()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
        Function.delayCall(() =>
        {
            BadReviewPanel.Instance.Show();
        }, 0.3f);
    }

    public void OnButtonClose()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
    }
}
