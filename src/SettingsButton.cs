/*
 * Button that opens the pause panel during play or the settings panel on the start screen, as
 * SettingMode selects, and swaps its icon between the settings and pause sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsButton : ABaseBttController
{
    public Image icon;
    public Sprite setIcon;
    public Sprite pauseIcon;
    public SettingMode SettingMode = SettingMode.startScene;
    private void Awake()
    {
        // Awake resets the mode to startScene, overriding any inspector value, so the pause branch
        // runs only if code sets playScene after Awake.
        SettingMode = SettingMode.startScene;
    }
    public void OnButtonClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        if (SettingMode == SettingMode.playScene)
        {
            CreateGameLevel.Instance.isKeep = false;
            PlayUIManager.Instance.mode = "Close";
            PlayUIManager.Instance.timer = 0;
            PlayUIManager.Instance.isFlag = true;

            UIMovement.GetInstance().UI_MyMoveIn(PausedPanel.Instance.Scaler);
            Aux_BtnAni.grpIn("PausedButton", null);
            // The panel is told which scene opened it, so it can act on the mode it was opened
            // from.
            PausedPanel.Instance.UIManager.mode = SettingMode.playScene;
        }
        else if (SettingMode == SettingMode.startScene)
        {
            UIMovement.GetInstance().UI_MyMoveIn(SettingUIPanel.Instance.Scaler);
            Aux_BtnAni.grpIn("SettingsButton", null);
            SettingUIPanel.Instance.UIManager.mode = SettingMode.startScene;
            StartUIManager.Instance.isSetting = true;
        }

        // In either mode a small banner ad is shown when the SDK bridge enables floating window
        // banners.
        if (SDKBridge.GetInstance().FloatingWindowBanner())
        {
            AdProviderCaptain.getInstance().ShowAds_SmallBanner();
        }
    }

     public void ShowSetIcon()
    {
        icon.sprite = setIcon;
        // The animated show runs only on an active object; otherwise just the sprite changes.
        if (gameObject.activeInHierarchy)
        {
            ShowBttWithAni(true);
        }
    }

    public void ShowPauseIcon()
    {
        icon.sprite = pauseIcon;
        if (gameObject.activeInHierarchy)
        {
            ShowBttWithAni(true);
        }
    }
}
