/*
 * Holds which first-time tutorials are done, read from PlayerPrefs as 0/1 integers when the
 * singleton initialises, together with chapter, section and level indexes set in the inspector. In
 * test mode all four keys are written back to 0 before they are read.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoviceGuidance : MonoSingleton<NoviceGuidance>
{
    [HideInInspector]
    public bool isNG = false;
    [HideInInspector]
    public bool isExtraWord = false;
    [HideInInspector]
    public bool isButterfly = false;
    [HideInInspector]
    public bool isStar = false;

    public int NgChapterIndex;
    public int NgSectionIndex;
    public int NgLevelIndex;
    public int EwChapterIndex;
    public int EwSectionIndex = 1;
    public int EwLevelIndex;
    public int BfChapterIndex;
    public int BfSectionIndex = 2;
    public int BfLevelIndex;
    public int butterflyWordIndex = 5;//黄蝴蝶的单词index
    public int butterflyLetterIndex = 3;//黄蝴蝶的字母index
    public int StartChapterIndex = 1;
    public int StartSectionIndex;
    public int StartLevelIndex;

    protected override void Initialize()
    {
        // The reset is written to PlayerPrefs, so it remains in effect in later sessions as well
        // as this one.
        if (MonoSingleton<Test>.Instance.IsTest)
        {
            PlayerPrefs.SetInt("isNG", 0);
            PlayerPrefs.SetInt("isExtraWord", 0);
            PlayerPrefs.SetInt("isButterfly", 0);
            PlayerPrefs.SetInt("isStar", 0);
        }
        // Each key defaults to 0 when it has never been saved.
        isNG = Common_Expand.IntToBool(PlayerPrefs.GetInt("isNG", 0));

        isExtraWord = Common_Expand.IntToBool(PlayerPrefs.GetInt("isExtraWord", 0));

        isButterfly = Common_Expand.IntToBool(PlayerPrefs.GetInt("isButterfly", 0));

        isStar = Common_Expand.IntToBool(PlayerPrefs.GetInt("isStar", 0));
    }
}
