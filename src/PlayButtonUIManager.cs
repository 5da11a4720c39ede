/*
 * Starts a game from the start screen. It locks StartUIManager against repeat clicks, switches the
 * music to the game track, and fades out the start button, play button and logo. It then prepares
 * level data, puts the common UI into play-scene settings mode, and after the 0.5-second fade
 * swaps the start UI for the play UI.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayButtonUIManager : MonoBehaviour {
	private float delayTimer=0.5f;

    public void OnPlayButtonClick()
    {
        // isLock is set and never cleared here, so only the first click runs.
        if (GetComponent<StartUIManager>().isLock)
        {
            return;
        }
        GetComponent<StartUIManager>().isLock = true;
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");

        Glb<SndMgr>.Inst.changeBgm("game", true, true, false);

		//开始按钮消失
		Aux_BtnAni.grpOut("StartButton");

		//播放按钮消失
		GameObject playButton=transform.Find("PlayButton").gameObject;
		playButton.transform.Find("PlayButton").GetComponent<Image>().DOFade(0,delayTimer);
		playButton.transform.Find("PlayButton").Find("Text").GetComponent<Text>().DOFade(0,delayTimer);

		GetComponent<StartUIManager>().HideLogo();
		//准备游戏数据
		MonoSingleton<GameData>.Instance.InitLevelData();
		if(TestUI.Instance!=null){
			TestUI.Instance.hideHome();
		}
        // The delay matches the fade length, so the UIs swap once the buttons are invisible.
        Function.delayCall(() =>
        {
            StartUIManager.Instance.gameObject.SetActive(false);
            PlayUIManager.Instance.gameObject.SetActive(true);
        }, delayTimer);

        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.playScene;
        CommonUIManager.Instance.EnterStatus(CommonUIStatus.Setting);
        
        CreateGameLevel.Instance.mode = StartingMode.Current;
	}
}
