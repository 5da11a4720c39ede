/*
 * Checks the settings and pause screens, the music and sound switches, and the rating and review
 * flow. Each test calls button handlers and PressEscape directly, then advances EngineLoop so
 * panel moves and fades finish. It then reads panel active states, mode strings, PlayerPrefs
 * switches, the URLs recorded in Application.openedURLs and the AudioSource children of SndMgr.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
    /// <summary>
    /// Looks up a named child of the sound manager, such as "_bgm" or "_snd", and returns its
    /// AudioSource.
    /// </summary>
    private static AudioSource Channel(string name) => Glb<SndMgr>.Inst.transform.Find(name).GetComponent<AudioSource>();

    [Fact]
    public void SettingsOnTheStartScreenAndTheQuitDialog()
    {
        BootWithoutDaily();
        // On the start screen the gear opens the settings panel in startScene mode, which has a
        // rate button.
        CommonUIManager.Instance.setBtt.OnButtonClick();
        EngineLoop.Run(1f);
        PausedUIManager settings = SettingUIPanel.Instance.UIManager;
        Assert.True(SettingUIPanel.Instance.gameObject.activeSelf);
        Assert.Equal(SettingMode.startScene, settings.mode);
        Assert.True(settings.transform.Find("Scaler/RateButton").gameObject.activeSelf);

        // A single call must turn music off, recorded as 0 under IsMusicOpen.
        settings.OnButtonMusicMap();
        Assert.Equal(0, PlayerPrefs.GetInt("IsMusicOpen"));
        settings.RateButtonClick();
        // Opened URLs are recorded in order, so the last entry belongs to the latest click.
        Assert.Equal(SDKInfo.Inst.APPURL, Application.openedURLs.Last());

        // Escape closes the settings, not the game; the next one opens the quit dialog.
        PressEscape();
        Assert.False(SettingUIPanel.Instance.gameObject.activeSelf);
        Assert.False(StartUIManager.Instance.isSetting);
        Assert.False(QuitUIManager.Instance.gameObject.activeSelf);
        PressEscape();
        Assert.True(QuitUIManager.Instance.gameObject.activeSelf);
        // StartUIManager.mode reads "Close" while the quit dialog covers the screen and "Show"
        // once it is gone.
        Assert.Equal("Close", StartUIManager.Instance.mode);

        // Escape again dismisses the dialog and the start screen stays; the next one shows it again.
        PressEscape();
        Assert.False(QuitUIManager.Instance.gameObject.activeSelf);
        Assert.Equal("Show", StartUIManager.Instance.mode);
        Assert.True(StartUIManager.Instance.gameObject.activeSelf);
        PressEscape();
        Assert.True(QuitUIManager.Instance.gameObject.activeSelf);

        // OK asks the native side to quit (nothing answers here) and puts the dialog away.
        QuitUIManager.Instance.OkButtonClick();
        EngineLoop.Run(1f);
        Assert.False(QuitUIManager.Instance.gameObject.activeSelf);
        Assert.Equal("Show", StartUIManager.Instance.mode);
        Assert.True(StartUIManager.Instance.gameObject.activeSelf);

        // Each button class is added to a new object and clicked; the last opened URL must be that
        // class's own CONTACTURL.
        new GameObject("ContactButton").AddComponent<Contact>().OnButtonClick();
        Assert.Equal(Contact.CONTACTURL, Application.openedURLs.Last());
        new GameObject("ComtactButton").AddComponent<Comtact>().OnButtonClick();
        Assert.Equal(Comtact.CONTACTURL, Application.openedURLs.Last());
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void PauseInALevelHelpShareAndHome()
    {
        CreateGameLevel level = OpenLevel();
        // Inside a level the same gear opens the pause panel instead, with a home button, and the
        // level stops (isKeep false).
        CommonUIManager.Instance.setBtt.OnButtonClick();
        EngineLoop.Run(1f);
        PausedUIManager pause = PausedPanel.Instance.UIManager;
        Assert.True(PausedPanel.Instance.gameObject.activeSelf);
        Assert.True(pause.transform.Find("Scaler/GoHomeButton").gameObject.activeSelf);
        Assert.False(level.isKeep);

        // Closing gives the play screen back: the level goes on and Escape pauses again.
        pause.OnButtonClose(true);
        EngineLoop.Run(1f);
        Assert.False(PausedPanel.Instance.gameObject.activeSelf);
        Assert.True(level.isKeep);
        Assert.Equal("Show", PlayUIManager.Instance.mode);
        PressEscape();
        Assert.True(PausedPanel.Instance.gameObject.activeSelf);

        // Help: next, a swipe past the next page's edge, back; the current page's dot is lit.
        pause.HelpButtonClick();
        EngineLoop.Run(1f);
        HtpUIManager help = HtpUIManager.Instance;
        Assert.True(help.gameObject.activeSelf);
        // Builds a four-character string with the digit of the lit dot, meaning the one using
        // sprites[0], and "-" elsewhere, so "-2--" means page two.
        Func<string> page = () => string.Concat(Enumerable.Range(1, 4).Select(i => help.Scaler.transform.Find("DisImage" + i).GetComponent<Image>().sprite == help.sprites[0] ? i.ToString() : "-"));
        Assert.Equal("1---", page());
        help.GoButtonClick(true);
        EngineLoop.Run(1f);
        Assert.Equal("-2--", page());
        // Page n of 4 sits at (n − 1) / 3, checked to 3 decimals.
        Assert.Equal(0.3333f, help.m_Scrollbar.value, 3);
        help.OnPointerDown();
        // 0.45 lies nearer page two (0.333) than page three (0.667), yet the release must land on
        // page three.
        help.m_Scrollbar.value = 0.45f;
        help.OnPointerUp();
        EngineLoop.Run(1f);
        Assert.Equal("--3-", page());
        Assert.Equal(0.6666f, help.m_Scrollbar.value, 3);
        help.GoButtonClick(false);
        EngineLoop.Run(1f);
        Assert.Equal("-2--", page());
        help.CloseButtonClick(true);
        EngineLoop.Run(1f);
        Assert.False(help.gameObject.activeSelf);
        // Closing also clears isHtp.
        Assert.False(help.isHtp);

        string shot = Path.Combine(Application.persistentDataPath, "screen.png");
        // The old shot is deleted first, so only a file written by this share passes.
        File.Delete(shot);
        pause.ShareInfomation();
        EngineLoop.Run(0.1f);
        Assert.True(File.Exists(shot));

        pause.OnButtonGoHome();
        EngineLoop.Run(2f);
        Assert.True(StartUIManager.Instance.gameObject.activeSelf);
        Assert.False(PlayUIManager.Instance.gameObject.activeSelf);
        // Going home also switches the gear back to startScene mode.
        Assert.Equal(SettingMode.startScene, CommonUIManager.Instance.setBtt.SettingMode);
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void MusicAndSoundFollowTheirSwitches()
    {
        OpenLevel();
        AudioSource music = Channel("_bgm"), sounds = Channel("_snd");
        Assert.True(music.isPlaying);
        CommonUIManager.Instance.setBtt.OnButtonClick();
        EngineLoop.Run(1f);
        PausedUIManager pause = PausedPanel.Instance.UIManager;

        pause.OnButtonMusic();
        // Four seconds lets the music switch take effect before the source is read; turning music
        // on again restarts the level clip.
        EngineLoop.Run(4f);
        Assert.False(SoundManger.Instance.getIsMusicOpen());
        Assert.False(music.isPlaying);
        pause.OnButtonMusic();
        EngineLoop.Run(4f);
        Assert.True(music.isPlaying);
        Assert.Equal("bgm_fight_loop", music.clip.name);

        // Sound off: the click of the switch itself and later effects are skipped.
        pause.OnButtonAudio();
        // A single frame is enough for a sound to start.
        EngineLoop.Step();
        Assert.Equal(0, PlayerPrefs.GetInt("IsAudioOpen"));
        Assert.False(sounds.isPlaying);
        LevelSounds.Instance.PlayAudio("word_got");
        EngineLoop.Step();
        Assert.False(sounds.isPlaying);
        pause.OnButtonAudio();
        EngineLoop.Step();
        // With sound on again, the switch's own click is heard.
        Assert.True(sounds.isPlaying);

        // Leaving for the level list switches to the map music; with music off nothing starts it again.
        pause.OnButtonQuit();
        EngineLoop.Run(4f);
        Assert.True(LevelUIManager.Instance.gameObject.activeSelf);
        Assert.False(PlayUIManager.Instance.gameObject.activeSelf);
        Assert.Equal("bgm_map_loop", music.clip.name);
        SoundManger.Instance.setIsMusicOpen(false);
        // With music off, changing the music neither plays anything nor swaps the clip.
        Glb<SndMgr>.Inst.changeBgm("game", true, true, false);
        EngineLoop.Run(4f);
        Assert.False(music.isPlaying);
        Assert.Equal("bgm_map_loop", music.clip.name);
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void RatePanelOpensTheStoreOrTheBadReviewForm()
    {
        CreateGameLevel level = OpenLevel();
        // Shown as the win sequence shows it.
        UIMovement.GetInstance().UI_MyMoveIn(CupUIManager.Instance.Scaler);
        EngineLoop.Run(1f);
        Assert.True(CupUIManager.Instance.gameObject.activeSelf);
        // Applause opens the store page and closes the panel.
        CupUIManager.Instance.OnApplaudButton();
        EngineLoop.Run(1f);
        Assert.Equal(SDKInfo.Inst.APPURL, Application.openedURLs.Last());
        Assert.False(CupUIManager.Instance.gameObject.activeSelf);

        UIMovement.GetInstance().UI_MyMoveIn(CupUIManager.Instance.Scaler);
        EngineLoop.Run(1f);
        // The count is saved so the review steps can be shown to open no URL.
        int opened = Application.openedURLs.Count;
        CupUIManager.Instance.OnNoApplaudButton();
        EngineLoop.Run(1f);
        BadReviewPanel review = BadReviewPanel.Instance;
        Assert.False(CupUIManager.Instance.gameObject.activeSelf);
        Assert.True(review.gameObject.activeSelf);
        // The form opens with an empty input.
        Assert.Equal("", review.input.text);

        // An empty review is not sent; a written one is, and the form closes.
        review.input.text = "   ";
        review.OnSubmitClick();
        EngineLoop.Run(1f);
        Assert.True(review.gameObject.activeSelf);
        review.input.text = "Too hard";
        review.OnSubmitClick();
        EngineLoop.Run(1f);
        Assert.False(review.gameObject.activeSelf);
        Assert.Equal(opened, Application.openedURLs.Count);

        // Showing the form again clears the text written before.
        review.Show();
        EngineLoop.Run(1f);
        Assert.Equal("", review.input.text);
        review.OnCloseClick();
        EngineLoop.Run(1f);
        Assert.False(review.gameObject.activeSelf);
        // Closing it leaves the level running.
        Assert.True(level.isKeep);
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }
}
