/*
 * Manages a single panel that lists the extra play cards and is opened from either the start
 * screen or the play screen. The instance is found in the scene or created from a Resources
 * prefab, either lazily or through an asynchronous preload coroutine. Show records which screen it
 * came from, and the two stored return actions read that value to decide which UI to restore. Each
 * time the panel is enabled, it hides its cards and re-enables them one by one with short random
 * delays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExtraPlayPanel : MonoBehaviour
{
    public enum FromUI
    {
        StartUI,
        PlayUI
    }

    private const string PATH = "Prefab/Canvas/ExtraPlayPanel";
    private static ExtraPlayPanel _instance;
    public GameObject scaler;
    public ExtraPanelShowBtt initSelectBtt;
    public List<GameObject> btts = new List<GameObject>();

    public FromUI From;

    /// <summary>
    /// Prefers an instance already in the scene; a freshly created one starts inactive until Show
    /// is called.
    /// </summary>
    public static ExtraPlayPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ExtraPlayPanel>();
                if (_instance == null)
                {
                    _instance = Instantiate(Resources.Load<ExtraPlayPanel>(PATH));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Yields each frame until the asynchronous load callback fires; it does nothing if an instance
    /// already exists.
    /// </summary>
    public static IEnumerator AsyPreLoad()
    {
        if (_instance == null)
        {
            bool wait = true;
            AsynResourceLoader.Instance.Load<ExtraPlayPanel>(PATH, (obj) =>
            {
                // Checked again because Instance may have created the panel while the load was
                // pending.
                if (_instance == null)
                {
                    _instance = Instantiate(obj);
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

    /// <summary>
    /// Resets the pause panel proxies and the settings mode, then shows the start screen; when
    /// opened from the play screen it also clears the win UI and hides the play UI.
    /// </summary>
    public System.Action homeAction = () =>
    {
        PausedPanel.Instance.UIManager.exitBttProxy = null;
        PausedPanel.Instance.UIManager.closeBttProxy = null;
        PausedPanel.Instance.UIManager.homeBttProxy = null;
        PausedPanel.Instance.UIManager.mode = SettingMode.startScene;
        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.startScene;
        CommonUIManager.Instance.setBtt.ShowSetIcon();
        StartUIManager.Instance.gameObject.SetActive(true);
        if (ExtraPlayPanel.Instance.From == FromUI.PlayUI)
        {
            CreateGameLevel.Instance.clearWinUI();
            PlayUIManager.Instance.gameObject.SetActive(false);
            PlayUIManager.Instance.Root.SetActive(true);
        }
    };
    /// <summary>
    /// Unlike homeAction, this returns to whichever screen opened the panel: the play root with the
    /// background moved to the middle, or the start screen.
    /// </summary>
    public System.Action quiteAction = () =>
    {
        PausedPanel.Instance.UIManager.exitBttProxy = null;
        PausedPanel.Instance.UIManager.closeBttProxy = null;
        PausedPanel.Instance.UIManager.homeBttProxy = null;
        PausedPanel.Instance.UIManager.mode = SettingMode.startScene;
        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.startScene;
        if (ExtraPlayPanel.Instance.From == FromUI.PlayUI)
        {
            PlayUIManager.Instance.Root.SetActive(true);
            CommonUIManager.Instance.BgShowToMiddle(0.3f);
        }
        else
        {
            CommonUIManager.Instance.setBtt.ShowSetIcon();
            StartUIManager.Instance.gameObject.SetActive(true);
        }
    };

    private void Awake()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
        // Selecting here makes this card the shared selection before any card is clicked.
        initSelectBtt.Select();
    }

    private void OnEnable()
    {
        StartCoroutine(RandomShowBtts());
    }

    IEnumerator RandomShowBtts()
    {
        // The frame waits split hiding and re-showing the cards across frames; each card then
        // appears 0.1 to 0.2 seconds after the previous one.
        yield return null;
        Aux_BtnAni.grpIn("extraPlay", null);
        for(int i = 0; i < btts.Count; i ++)
        {
            btts[i].SetActive(false);
        }
        yield return null;
        for (int i = 0; i < btts.Count; i++)
        {
            btts[i].SetActive(true);
            yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
        }
    }

    public void Show(FromUI from)
    {
        // Set before activation, since the return actions read From through Instance.
        From = from;
        gameObject.SetActive(true);
        UIMovement.GetInstance().UI_MyMoveIn(scaler);
        if (SDKBridge.GetInstance().FloatingWindowBanner())
        {
            AdProviderCaptain.getInstance().ShowAds_SmallBanner();
        }
    }

    public void OnCloseBttClick()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        Hide();
    }

    public void Hide()
    {
        UIMovement.GetInstance().UI_MyMoveOut(scaler);
        if (SDKBridge.GetInstance().FloatingWindowBanner())
        {
            AdProviderCaptain.getInstance().HideAds_Banner();
        }
        // The 0.3 second delay lets the move-out animation play before the panel is deactivated.
        Function.delayCall(() =>
        {
            gameObject.SetActive(false);
        }, 0.3f);
    }
}
