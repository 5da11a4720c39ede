/*
 * Decides when the extra game may be offered: OnLevelPass counts passed levels once ChapterIndex
 * reaches AccessibleChapter, CanSwitch needs both that chapter and levelInterval counted passes,
 * and Show resets the count. Button_Switch logs the click, plays a sound, hides the banner ad and
 * opens ExtraPlayPanel from PlayUI.
 */
using UnityEngine;

public class ExtraGameSwitch : MonoBehaviour
{
    public GameObject UIObject;

    public int passedLevelCount;

    public bool CanSwitch()
    {
        // Example: with levelInterval 3, the third counted pass makes switching possible.
        if (MonoSingleton<GameData>.Instance.ChapterIndex >= SDKInfo.Inst.RelaxGameConfig.AccessibleChapter
            && passedLevelCount >= SDKInfo.Inst.RelaxGameConfig.levelInterval)
        {
            return true;
        }
        return false;
    }

    public void Show()
    {
        UIObject.SetActive(true);
        passedLevelCount = 0;
    }

    public void Hide()
    {
        UIObject.SetActive(false);
    }

	// Use this for initialization
	void Awake () {
		
	}

    private void OnDestroy()
    {
    }

    public void OnLevelPass()
    {
        if (MonoSingleton<GameData>.Instance.ChapterIndex >= SDKInfo.Inst.RelaxGameConfig.AccessibleChapter)
        {
            passedLevelCount++;
        }
    }
	
    public void Button_Switch()
    {
        SDKBridge.GetInstance().Analytic(AnalyticConstant.CLICK_SWITCH_EXTRA_GAME, new string[0]);
        LevelSounds.Instance.PlayAudio("btn_click");
        AdProviderCaptain.getInstance().HideAds_Banner();
        ExtraPlayPanel.Instance.Show(ExtraPlayPanel.FromUI.PlayUI);
    }
}
