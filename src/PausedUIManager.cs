/*
 * Drives the settings and pause popup. Mode picks the camera and the button set: the start scene
 * shows close, music, audio, bell, themes and rate, and the play scene shows close, music, audio,
 * help, home, themes, ask-friend and quit. On each enable it finds the buttons under the Scaler
 * child, hides them, reveals them in random order and syncs the music and sound toggles with
 * SoundManger. Button handlers play a click, change state on other singleton UI managers, and hand
 * control to a proxy action instead of the default flow where one is set. isClosing blocks
 * repeated Escape closes until the next enable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Fenrirel;
public class PausedUIManager : MonoBehaviour {
	/// <summary>
	/// Optional overrides: when set, OnButtonQuit, OnButtonClose and OnButtonGoHome call them with
	/// this manager instead of running their default scene-switching code.
	/// </summary>
	public System.Action<PausedUIManager> exitBttProxy;
	public System.Action<PausedUIManager> closeBttProxy;
	public System.Action<PausedUIManager> homeBttProxy;
	private GameObject MusicButton;    
	private GameObject AudioButton;

	/// <summary>
	/// Chooses the canvas camera, the button set and Escape handling; the camera is bound in Awake,
	/// so changing mode afterwards does not rebind it.
	/// </summary>
	public SettingMode mode;
	private GameObject SmallBellButton;
	private GameObject ThemesButton;
	private GameObject RateButton;
	private GameObject CloseButton;
	private GameObject HelpButton;
	private GameObject GoHomeButton;
	private GameObject AskFriendButton;
	private GameObject QuitButton;
	/// <summary>
	/// Rebuilt on every OnEnable because RandomShowButton removes entries from the list it is given
	/// until it is empty.
	/// </summary>
	List<GameObject> settingButtons = new List<GameObject>();
	List<GameObject> PausedButtons = new List<GameObject>();
	void Awake ()
	{
		// The play scene binds to the second camera in Camera.allCameras, so at least two enabled
		// cameras must exist or the index throws; other modes use Camera.main.
		if (mode == SettingMode.playScene) {
			GetComponent<Canvas> ().worldCamera = Camera.allCameras [1];
		} else {
			GetComponent<Canvas> ().worldCamera = Camera.main;
		}
	}
	/// <summary>
	/// Seconds that OnButtonQuit and OnButtonGoHome wait before swapping which UI manager is
	/// active.
	/// </summary>
	private float duration = 1.0f;

	private GameObject _scaler;

	/// <summary>
	/// Looked up by name once and cached; it throws if no child named Scaler exists.
	/// </summary>
	private GameObject Scaler {
		get {
			if (_scaler == null) {
				_scaler = transform.Find ("Scaler").gameObject;
			}
			return _scaler;
		}
	}


	void OnEnable ()
	{
		// Shared button references are found once and kept across enables; each mode branch
		// fetches only its own extra buttons.
		if (CloseButton == null) {
			CloseButton = Scaler.transform.Find ("CloseButton").gameObject;
		}
		if (MusicButton == null) {
			MusicButton = Scaler.transform.Find ("MusicButton").gameObject;
		}
		if (AudioButton == null) {
			AudioButton = Scaler.transform.Find ("AudioButton").gameObject;
		}

		if (mode == SettingMode.startScene) {
			if (SmallBellButton == null) {
				SmallBellButton = Scaler.transform.Find ("SmallBellButton").gameObject;
			}
			if (ThemesButton == null) {
				ThemesButton = Scaler.transform.Find ("ThemesButton").gameObject;
			}
			if (RateButton == null) {
				RateButton = Scaler.transform.Find ("RateButton").gameObject;
			}

			// Cleared and refilled so each enable starts again from the full set.
			settingButtons.Clear ();
			if (settingButtons.Count == 0) {
				settingButtons.Add (CloseButton);
				settingButtons.Add (MusicButton);
				settingButtons.Add (AudioButton);
				settingButtons.Add (SmallBellButton);
				settingButtons.Add (ThemesButton);
				settingButtons.Add (RateButton);
			}

			// Everything starts hidden so the coroutine can reveal the buttons one at a time.
			foreach (GameObject g in settingButtons) {
				g.SetActive (false);
			}

			StartCoroutine (RandomShowButton (settingButtons));
		} else if (mode == SettingMode.playScene) {
			if (HelpButton == null) {
				HelpButton = Scaler.transform.Find ("HelpButton").gameObject;
			}
			if (GoHomeButton == null) {
				GoHomeButton = Scaler.transform.Find ("GoHomeButton").gameObject;
			}
			if (ThemesButton == null) {
				ThemesButton = Scaler.transform.Find ("ThemesButton").gameObject;
			}
			if (AskFriendButton == null) {
				AskFriendButton = Scaler.transform.Find ("AskFriendButton").gameObject;
			}
			if (QuitButton == null) {
				QuitButton = Scaler.transform.Find ("QuitButton").gameObject;
			}

			PausedButtons.Clear ();
			if (PausedButtons.Count == 0) {
				PausedButtons.Add (CloseButton);
				PausedButtons.Add (MusicButton);
				PausedButtons.Add (AudioButton);
				PausedButtons.Add (HelpButton);
				PausedButtons.Add (GoHomeButton);
				PausedButtons.Add (ThemesButton);
				PausedButtons.Add (AskFriendButton);
				PausedButtons.Add (QuitButton);
			}

			foreach (GameObject g in PausedButtons) {
				g.SetActive (false);
			}

			StartCoroutine (RandomShowButton (PausedButtons));
		}
		// The icons reflect the stored sound settings each time the panel opens.
		SetMusicButton (SoundManger.Instance.IsMusicOpen);
		SetAudioButton (SoundManger.Instance.IsAudioOpen);
		// Re-arms Escape closing after an earlier close set the flag.
		isClosing = false;


		
	}


	void Update ()
	{
		if (mode == SettingMode.startScene) {
			// Escape closes only the start-scene popup, and only while input is enabled, no close
			// is in progress and the themes panel is not open.
			if (UIEventSystem.EnableInput && Input.GetKeyDown (KeyCode.Escape) && !isClosing && !ThemesUIManager.Instance.isThemes) {
				OnButtonClose (false);
            }	
		}
	}


	

	/// <summary>
	/// Shows one random remaining button, waits 0.05 s, then removes it from the list; the counter
	/// never advances, so the loop ends when the list is empty. Six start-scene buttons appear at
	/// 0, 0.05, 0.10, 0.15, 0.20 and 0.25 s.
	/// </summary>
	IEnumerator RandomShowButton (List<GameObject> buttons)
	{
		
		for (int i = 0; i < buttons.Count; ) {
			int index = Random.Range (0, buttons.Count);
			buttons [index].SetActive (true);
			yield return new WaitForSeconds (0.05f);
			buttons.RemoveAt (index);
		}
	}
	public void HelpButtonClick ()
	{
		LevelSounds.Instance.PlayAudio ("btn_click");
		HtpUIManager.Instance.Show (true);
		Aux_BtnAni.grpIn ("HtpButton");
		HtpUIManager.Instance.isHtp = true;
	}

	public void OnButtonShow ()
	{
		PausedPanel.Instance.gameObject.SetActive (true);
	}
	bool isClosing;

	/// <summary>
	/// Animates the Scaler and both button groups out and hides the banner when the SDK reports a
	/// floating window banner. It then calls closeBttProxy or resets state itself: the play scene
	/// sets PlayUIManager to mode Show with a 0.5 timer, and the start scene clears
	/// StartUIManager.isSetting and sets isClosing.
	/// </summary>
	public void OnButtonClose (bool playSound)
	{
		if (playSound)
			LevelSounds.Instance.PlayAudio ("btn_click");
		UIMovement.GetInstance ().UI_MyMoveOut (Scaler);
		Aux_BtnAni.grpOut ("PausedButton");
		Aux_BtnAni.grpOut ("SettingsButton");
		if (SDKBridge.GetInstance ().FloatingWindowBanner ())
			AdProviderCaptain.getInstance ().HideAds_Banner ();
		if (closeBttProxy != null) {
			closeBttProxy (this);
		} else {
			if (mode == SettingMode.playScene) {
				CreateGameLevel.Instance.isKeep = true;
				PlayUIManager.Instance.mode = "Show";
				PlayUIManager.Instance.timer = 0.5f;
				PlayUIManager.Instance.isFlag = true;
			} else if (mode == SettingMode.startScene) {
				StartUIManager.Instance.isSetting = false;
				isClosing = true;
			}
		}
	}





















	void SetTitleText ()
	{
		CommonUIManager.Instance.titleText.SetMode (TitleMode.Section);
	}

	void SetTiltleEmpty ()
	{
        CommonUIManager.Instance.titleText.SetMode (TitleMode.None);
	}

	/// <summary>
	/// Hides the pause panel. Without exitBttProxy it switches to the map music and the section
	/// title, returns the settings button to start-scene mode and moves the background, then after
	/// duration activates LevelUIManager in Quit mode in place of PlayUIManager.
	/// </summary>
	public void OnButtonQuit ()
	{
		LevelSounds.Instance.PlayAudio ("btn_click");
		PausedPanel.Instance.Show (false);
		if (exitBttProxy != null) {
			exitBttProxy (this);
		} else {
			
			WordsManager.Instance.isLock = true;
			Glb<SndMgr>.Inst.changeBgm ("map", true);
			SetTitleText ();
			CommonUIManager.Instance.setBtt.SettingMode = SettingMode.startScene;
			PlayUIManager.Instance.onDisableAni ();
			PlayUIManager.Instance.isEsc = false;
			CommonUIManager.Instance.EnterStatus (CommonUIStatus.Return);
			PlayUIManager.Instance.bottle.Hide ();
			CommonUIManager.Instance.BgShowToTop (0.5f);
			// Input stays off for duration; the delayed call turns it back on before switching
			// managers.
			UIEventSystem.EnableInput = false;
			Function.delayCall (() => {
				UIEventSystem.EnableInput = true;
				LevelUIManager.Instance.mode = "Quit";
				PlayUIManager.Instance.gameObject.SetActive (false);
				LevelUIManager.Instance.gameObject.SetActive (true);
			}, duration);
		}
	}














	/// <summary>
	/// On gives a white icon with no strike line; off tints the icon black at alpha 127 of 255,
	/// about half transparent, and shows the strike line.
	/// </summary>
	public void SetMusicButton (bool isActive)
	{
		if (isActive) {
			MusicButton.transform.Find ("MusicImage").GetComponent<Image> ().color = Color.white;
			MusicButton.transform.Find ("StopLineImage").gameObject.SetActive (false);
		} else {
			MusicButton.transform.Find ("MusicImage").GetComponent<Image> ().color = new Color32 (0, 0, 0, 127);
			MusicButton.transform.Find ("StopLineImage").gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Toggles music during play and restarts the game track when music is turned on;
	/// OnButtonMusicMap does the same with the map track.
	/// </summary>
	public void OnButtonMusic ()
	{
		LevelSounds.Instance.PlayAudio ("btn_click");
		SoundManger.Instance.IsMusicOpen = !SoundManger.Instance.IsMusicOpen;
		SoundManger.Instance.setIsMusicOpen (SoundManger.Instance.IsMusicOpen);
		SetMusicButton (SoundManger.Instance.IsMusicOpen);
		if (SoundManger.Instance.IsMusicOpen) {
			Glb<SndMgr>.Inst.changeBgm ("game", true, true);
		} else {
			Glb<SndMgr>.Inst.stopBgm ();
		}
	}

	public void OnButtonMusicMap ()
	{
		LevelSounds.Instance.PlayAudio ("btn_click");
		SoundManger.Instance.IsMusicOpen = !SoundManger.Instance.IsMusicOpen;
		SoundManger.Instance.setIsMusicOpen (SoundManger.Instance.IsMusicOpen);
		SetMusicButton (SoundManger.Instance.IsMusicOpen);
		if (SoundManger.Instance.IsMusicOpen) {
			Glb<SndMgr>.Inst.changeBgm ("map", true);
		} else {
			Glb<SndMgr>.Inst.stopBgm ();
		}
	}

	/// <summary>
	/// Uses the same on/off styling as SetMusicButton, for the sound-effects button.
	/// </summary>
	void SetAudioButton (bool isActive)
	{
		if (isActive) {
			AudioButton.transform.Find ("AudioImage").GetComponent<Image> ().color = Color.white;
			AudioButton.transform.Find ("StopLineImage").gameObject.SetActive (false);
		} else {
			AudioButton.transform.Find ("AudioImage").GetComponent<Image> ().color = new Color32 (0, 0, 0, 127);
			AudioButton.transform.Find ("StopLineImage").gameObject.SetActive (true);
		}
	}

	public void OnButtonAudio ()
	{
		SoundManger.Instance.IsAudioOpen = !SoundManger.Instance.IsAudioOpen;
		SoundManger.Instance.setIsAudioOpen (SoundManger.Instance.IsAudioOpen);
		LevelSounds.Instance.PlayAudio ("btn_click");
		SetAudioButton (SoundManger.Instance.IsAudioOpen);
	}

	/// <summary>
	/// Unlike OnButtonQuit, the music, title, background and panel changes run before the proxy
	/// check, so they apply even when homeBttProxy is set. The default path hides the play UI and,
	/// after duration, activates StartUIManager.
	/// </summary>
	public void OnButtonGoHome ()
	{
		LevelSounds.Instance.PlayAudio ("btn_click");
		WordsManager.Instance.isLock = true;
		Glb<SndMgr>.Inst.changeBgm ("map", true);
		SetTiltleEmpty ();
		CommonUIManager.Instance.setBtt.SettingMode = SettingMode.startScene;
		CommonUIManager.Instance.BgShowToTop (0.5f);
		PausedPanel.Instance.Show (false);
		if (homeBttProxy != null) {
			homeBttProxy (this);
		} else {
			PlayUIManager.Instance.onDisableAni ();
			PlayUIManager.Instance.isEsc = false;
			PlayUIManager.Instance.Hide ();
			PlayUIManager.Instance.bottle.Hide ();
			Function.delayCall (() => {
				// TestUI may be absent, so it is checked before use.
				if (TestUI.Instance != null) {
					TestUI.Instance.showHome ();
				}

				PlayUIManager.Instance.gameObject.SetActive (false);
				StartUIManager.Instance.gameObject.SetActive (true);
				Aux_BtnAni.grpIn ("StartButton");

			}, duration);
		}
	}




	/// <summary>
	/// Sets isThemes, which Update checks so Escape is ignored while the themes panel is open.
	/// </summary>
	public void OnButtonThemes ()
	{
		ThemesUIManager.Instance.Show (true);
		Aux_BtnAni.grpIn ("ThemesState");
		ThemesUIManager.Instance.isThemes = true;
	}

	public void RateButtonClick ()
	{
		LevelSounds.Instance.PlayAudio ("btn_click");
		Application.OpenURL (SDKInfo.Inst.APPURL);
	}



	public void ShareInfomation ()
	{
		LevelSounds.Instance.PlayAudio ("btn_click");
		// Shares a capture from the main camera covering the full screen rectangle.
		SDKBridge.GetInstance ().Share (Camera.main, new Rect (0, 0, Screen.width, Screen.height));
	}
}
