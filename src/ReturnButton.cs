/*
 * Runs the back button as a two-step state machine held in ReturnMode: from a level it slides the
 * level UI out, shows the chapter panel and switches to ChapterMode, and from the chapter panel it
 * returns to the start screen. Each step disables input, then re-enables it in a callback delayed
 * by duration.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReturnButton : ABaseBttController
{
    public ReturnMode ReturnMode;
    /// <summary>
    /// The delay in seconds before a transition finishes. The 0.65-second click lock is slightly
    /// longer, so a second press cannot start while a transition is running.
    /// </summary>
    private float duration = 0.6f;

    public void OnReturnButtonClick()
    {
        if (!Common_Expand.isTimeLock("returnButtonClick", 0.65f))
        {
            MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");

            // Only this branch changes ReturnMode, so pressing again after it completes takes the
            // chapter-to-start path.
            if (ReturnMode == ReturnMode.LevelMode)
            {
                var curve = LevelUIManager.Instance.HideMoveCurve;
                LevelUIManager.Instance.LsrMoveAni(819, curve);

                ChapterUIPanel.Instance.ShowFromRight(false);

                UIEventSystem.EnableInput = false;
                Function.delayCall(() =>
                {
                    ReturnMode = ReturnMode.ChapterMode;
                    UIEventSystem.EnableInput = true;

                    //退出关卡UI面板
                    LevelUIManager.Instance.gameObject.SetActive(false);

                    CommonUIManager.Instance.titleText.SetMode(TitleMode.Chapter);
                },duration);
            }
            else if(ReturnMode == ReturnMode.ChapterMode)
            {
                CommonUIManager.Instance.EnterStatus(CommonUIStatus.Setting);
                CommonUIManager.Instance.titleText.SetMode(TitleMode.None);
                
                ChapterUIPanel.Instance.HideToRight(true);
                
                CommonUIManager.Instance.BgShowToTop(0.5f);

                UIEventSystem.EnableInput = false;
                
                // Input stays off until this callback runs, so no UI can be pressed during the
                // 0.6-second animation.
                Function.delayCall(() => {
                    // TestUI.Instance may be null, and in that case hiding it is skipped.
                    if (TestUI.Instance != null)
                    {
                        TestUI.Instance.hideHome();
                    }
                    UIEventSystem.EnableInput = true;

                    //进入startUICanvas面板
                    StartUIManager.Instance.gameObject.SetActive(true);
                    
                    CommonUIManager.Instance.setBtt.SettingMode = SettingMode.startScene;
                    
                    Aux_BtnAni.grpIn("StartButton", null);
                },duration);
            }
        }
    }
}
