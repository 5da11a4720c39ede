/*
 * A developer console exposed as inspector toggles: a saved holiday switch, one-shot actions that
 * run in Update and clear their own flag, level jumping from input fields, and an on-screen frame
 * counter. Cache clearing and log enabling act once, in Initialize.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class TestConsole : MonoSingleton<TestConsole>
{
    private static string KEY_IS_CHRISTMAS = "KEY_IS_CHRISTMAS";
    public bool IsChristmas
    {
        get
        {
            return PlayerPrefs.GetInt(KEY_IS_CHRISTMAS, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(KEY_IS_CHRISTMAS, value ? 1 : 0);
        }
    }

    public bool directWin;
    public bool infiniteCoin;
    public bool showVipWhenEditor;
    public bool resetPiggyActivate;
    public bool showVipReward;
    public bool fiveLevel;
    public bool showPigIconWhenPlayGroundStart;
    public bool clearCacheData;
    public bool passPigPurchase;
    public bool getChallengeFiveInstant;
    public bool addFreeHint;
    [Tooltip("是否打开Debug类的log功能")]
    public bool enableLog;
    public bool showFPS;
    private float _time;
    private int _tempCount = 0;
    private int _fpsCount = 0;
    protected override void Initialize()
    {
        if (clearCacheData)
        {
            // Erases every PlayerPrefs key, including the sound settings and IsChristmas.
            PlayerPrefs.DeleteAll();
        }

        // Logging is only switched on here; a false flag leaves the logger as it was.
        if (enableLog)
        {
            Debug.unityLogger.logEnabled = enableLog;
        }
    }
    public const int TYPE_CHAPTER = 0;
    public const int TYPE_SECTION = 1;
    public const int TYPE_LEVEL = 2;
    /// <summary>
    /// Clamps the 1-based number typed into input to the available range and writes the clamped
    /// number back. It then marks that chapter, section or level as solved while keeping the other
    /// two indices. Example: with 3 sections, input "7" becomes index 2 and the field shows "3";
    /// input "0" becomes index 0 and shows "1".
    /// </summary>
    public void OnChapterSetionLevelChange(int type, InputField input)
    {
        if (input.text.Length == 0) { return; }

        int tmpChapter = MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex;
        int tmpSection = MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex;
        int tmpLevel = MonoSingleton<GameData>.Instance.solvedLevel.LevelIndex;
        // int.Parse throws on non-numeric text; only empty text is screened out.
        int index = int.Parse(input.text) - 1;
        int count = 0;
        switch (type)
        {
            case TYPE_CHAPTER:
                count = MonoSingleton<GameData>.Instance.runtimeChapters.Count;
                break;
            case TYPE_SECTION:
                // The section and level counts come from the currently solved chapter and section.
                count = MonoSingleton<GameData>.Instance.runtimeChapters[tmpChapter].sections.Count;
                break;
            case TYPE_LEVEL:
                count = MonoSingleton<GameData>.Instance.runtimeChapters[tmpChapter].sections[tmpSection].lvs.Count;
                break;
        }
        if (index < 0) { index = 0; }
        if (index >= count) { index = count - 1; }

        input.text = (index + 1).ToString();

        switch (type)
        {
            case TYPE_CHAPTER:
                tmpChapter = index;
                break;
            case TYPE_SECTION:
                tmpSection = index;
                break;
            case TYPE_LEVEL:
                tmpLevel = index;
                break;
        }
        MonoSingleton<GameData>.Instance.SetSovledLv(tmpChapter, tmpSection, tmpLevel);
    }


    // Update is called once per frame
    void Update()
    {

        if (resetPiggyActivate)
        {
            MonoSingleton<PiggyBankManager>.Instance.resetActivate();
            resetPiggyActivate = false;
        }
        if (addFreeHint)
        {
            addFreeHint = false;
            // Sets the count to 5 rather than adding to it.
            GameData.FreeHintTimes = 5;
        }


        if (showFPS)
        {
            //统计帧数的代码
            _time += Time.deltaTime;
            _tempCount++;

            // After at least one second, the frames counted become the shown value, and the extra
            // time is dropped. For example, 58 frames in 1.01 s shows 58.
            if (_time >= 1f)
            {
                _time = 0;
                _fpsCount = _tempCount;
                _tempCount = 0;
            }
        }
    }

    private void OnGUI()
    {
        if (showFPS)
        {
            // This changes the shared skin's label size, so other IMGUI labels use 40 as well.
            GUI.skin.label.fontSize = 40;
            Rect rect = new Rect(100, 100, 200, 100);
            GUI.Label(rect, "帧数:" + _fpsCount);
        }

    }
}
