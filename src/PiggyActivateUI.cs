/*
 * Announces the piggy bank when it opens to the player and marks it activated; onClose runs once
 * the panel has slid out (the callers then show the bank's icon).
 */
using System;
using UnityEngine;

public class PiggyActivateUI : MonoBehaviour
{
    /// <summary>
    /// Cached instance: the first one to wake keeps it, and later copies never replace it.
    /// </summary>
    private static PiggyActivateUI _instance;

    /// <summary>
    /// A copy already in the scene is used if there is one; otherwise the prefab is loaded and
    /// instantiated, and that copy starts inactive.
    /// </summary>
    public static PiggyActivateUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PiggyActivateUI>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<PiggyActivateUI>("Prefab/Canvas", "PiggyBankActivateCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    private Action _onClose;
    private GameObject _scaler;

    public GameObject Scaler
    {
        get
        {
            if (_scaler == null)
            {
                _scaler = transform.Find("Scaler").gameObject;
            }
            return _scaler;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        // The canvas renders with the main camera.
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    public void Show(Action onClose)
    {
        _onClose = onClose;
        // The bank is marked activated as soon as the panel opens. ShouldShowActivate then returns
        // false even if the panel is never closed through OnCloseClick.
        MonoSingleton<PiggyBankManager>.Instance.Activate();
        UIMovement.GetInstance().UI_MyMoveIn(Scaler);
    }

    public void OnCloseClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
        // The callback is taken and cleared before the delay. A second click during the slide
        // therefore finds null and cannot run it twice.
        Action onClose = _onClose;
        _onClose = null;
        // onClose runs 0.3 seconds after the move-out starts.
        Function.delayCall(() =>
        {
            if (onClose != null)
            {
                onClose();
            }
        }, 0.3f);
    }
}
