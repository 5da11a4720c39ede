/*
 * Keeps a single game-state object that loads chapter, section and level assets from Resources,
 * restores saved progress, subscription, coin, theme and extra-word state from PlayerPrefs, and
 * serves it to the rest of the game. Init has to run before most instance members, because it
 * fills runtimeChapters and solvedLevel. SetSovledLv, SetCurrentLv, InitLevelData and
 * GetLastLvValue all index into those two. Progress is kept in two forms: saved
 * chapter/section/level indices for the resume position, and a single finish value compared
 * through RuntimeSolvedLevelData.GetValue. The static members wrap PlayerPrefs for several timers:
 * doubled coins, the spin cooldown and the five-level event. They also cover a solved-word
 * dictionary that is loaded lazily, saved as pipe-separated strings and mirrored into sorted
 * in-memory lists with cached counts.
 */
using UnityEngine;
using System;

using DG.Tweening;
using System.Collections.Generic;
using System.Text;
using System.Linq;

/// <summary>
/// As a MonoSingleton it is reached through MonoSingleton&lt;GameData&gt;.Instance, which
/// isFiveLevelsReady also uses on itself.
/// </summary>
public class GameData : MonoSingleton<GameData>
{
    //////////////////////////////////////////////////////////////
    //-----------------------重要参数区----------------------------
    //////////////////////////////////////////////////////////////
    public const string COIN_KEY = "Coin";
    /// <summary>
    /// The whole VipDataEntity is stored under this key as JSON. OnSubInfoChange, SetVipData and
    /// SetRewardVipTime write it, and DoInit reads it back.
    /// </summary>
    private const string VIP_DATA_KEY = "Vip_data_key";
    /// <summary>
    /// 已经完成的关卡值
    /// </summary>
    private const string FINISH_LV_VALUE_KEY = "_Finish_lv_value_key";
    /// <summary>
    /// 当前正在玩的关卡
    /// </summary>
    [Tooltip("当前正在进行的关卡")]
    public RuntimeSolvedLevelData solvedLevel;
    /// <summary>
    /// The level being played now, set by SetCurrentLv or copied from solvedLevel by InitLevelData.
    /// SetCurrentLv does not touch solvedLevel, so the two can differ.
    /// </summary>
    public int ChapterIndex, SectionIndex, LevelIndex;
    /// <summary>
    /// Chapter name comes from the Chapter asset, section name from that chapter's Sections list,
    /// and level name from the loaded GameLevel asset.
    /// </summary>
    public string ChapterName, SectionName, LevelName;

    /// <summary>
    /// Section count and letterCount of the chapter at ChapterIndex, refreshed together with the
    /// indices.
    /// </summary>
    public int SectionCount, LettersCount;
    /// <summary>
    /// -1 means nothing has been finished. FinishLv only ever raises it, so it holds the highest
    /// level value finished so far.
    /// </summary>
    [SerializeField]
    private int _finishLvValue = -1;

    //deletedAds记录活动翻金币是否移除广告
    private bool _allwaysAdsRemove = false;
    /// <summary>
    /// The date fields are restored in DoInit and compared with today's date by isShowDaily.
    /// </summary>
    [HideInInspector]
	public int year, month, day, runningDays;
	/// <summary>
	/// Receives the amount passed to AddGold, not the new balance.
	/// </summary>
	public static System.Action<int> onGoldChange;
    /// <summary>
    /// Raised after subscription data is saved by OnSubInfoChange and SetVipData. SetRewardVipTime
    /// saves without raising it.
    /// </summary>
    public static System.Action onVipTimeChange;
    public int statusDisposablePurchased = 0;
    [HideInInspector]
    public static bool isAdsCalled = false;
    /// <summary>
    /// Built in DoInit and keyed by the upper-cased asset name, so a later asset whose upper-cased
    /// name matches an earlier one replaces it.
    /// </summary>
    public Dictionary<string,WordBank> WordBanks;

    /// <summary>
    /// Counters are restored from PlayerPrefs in DoInit, or forced to fixed values in test mode.
    /// </summary>
    public ExtraWord ExtraWord;

    /// <summary>
    /// One entry per Chapter asset, in the order Resources.LoadAll returns them. The list position
    /// is the chapter index used everywhere and also picks the map folder number.
    /// </summary>
    public List<RuntimeChapterDomain> runtimeChapters = new List<RuntimeChapterDomain>();
    [SerializeField]
    TestData debugData = new TestData();
    [HideInInspector]
    public int bufferflyCoin = 5,SectionMaxCoin = 25;

    /// <summary>
    /// DoInit replaces this with a deserialized copy when the key exists. If parsing throws, the
    /// default instance stays.
    /// </summary>
    private VipDataEntity _vipData = new VipDataEntity();
    [HideInInspector]
    public Themes Themes;
    [HideInInspector]
    public bool IsNewPlay = true;
    [HideInInspector]
    public bool isNotification = true;
    public GameData()
    {
    }
    /// <summary>
    /// Nothing is prepared here; loading happens only when Init is called.
    /// </summary>
    protected override void Initialize ()
	{

	}
    public int FinishLvValue
    {
        get
        {
            return _finishLvValue;
        }
    }
    /// <summary>
    /// 去广告。订阅会员或者活动翻金币时移除广告
    /// </summary>
    public bool isAdsRemove
    {
        get
        {
            // Ads count as removed when the permanent flag is set or the subscription is valid.
            return _allwaysAdsRemove || _vipData.valid;
        }
    }
    //deletedAds记录活动翻金币是否移除广告
    public bool allWaysAdsRemove
    {
        get
        {
            return _allwaysAdsRemove;
        }
    }
    public VipDataEntity VipData
    {
        get
        {
            return _vipData;
        }
    }
    /// <summary>
    /// Rebuilds runtimeChapters from scratch. Clearing first lets a repeat call avoid duplicate
    /// chapters.
    /// </summary>
    private void LoadRuntimeChapterDatas()
    {
        runtimeChapters.Clear();
        // The order of this array decides each chapter's index and therefore which Map/ChapterNNN
        // folder its levels are read from.
        Chapter[] chaps = Resources.LoadAll<Chapter>("Chapters");
        string parent;
        string mapParent = "Map/Chapter";
        string secParent = "Section";
        string lvParent;
        for (int i = 0; i < chaps.Length; i++)
        {
            Chapter chap = chaps[i];
            RuntimeChapterDomain chapDomain = new RuntimeChapterDomain();
            chapDomain.chapter = chap;
            runtimeChapters.Add(chapDomain);
            // i+1 is padded to three digits, so chapter index 0 maps to Map/Chapter001/ and index
            // 11 to Map/Chapter012/.
            parent = mapParent + (i + 1).ToString("000") + "/";
            for (int j = 0; j < chap.Sections.Count; j++)
            {
                string secName = chap.Sections[j];
                RuntimeSectionDomain secDomain = new RuntimeSectionDomain();
                secDomain.sectionName = secName;
                // Sections are added in the order of chap.Sections, so section index j in the
                // runtime list matches chap.Sections[j].
                chapDomain.sections.Add(secDomain);
                // Section index 2 of chapter index 0 gives Map/Chapter001/Section003.
                // Resources.LoadAll returns an empty array for an empty or missing folder, which
                // leaves that section's lvs empty.
                lvParent =  parent + secParent + (j + 1).ToString("000");
                GameLevel[] lvs = Resources.LoadAll<GameLevel>(lvParent);

                secDomain.lvs.AddRange(lvs);
            }
        }
    }

    //订阅更新回调
    private void OnSubInfoChange()
    {
        // Only the first entry of the SDK's subscription list is read, and any non-empty list
        // marks the subscription valid and bought. An empty list clears validity, renewal and time
        // but keeps hasBuy.
        if (SDKBridge.GetInstance().iapInfo.subs.Count > 0)
        {
            SubInfoDomain info = SDKBridge.GetInstance().iapInfo.subs[0];
            _vipData.autoRenewing = info.autoRenewing;
            _vipData.subTime = info.time;
            _vipData.valid = true;
            _vipData.hasBuy = true;
        }
        else
        {
            _vipData.autoRenewing = false;
            _vipData.subTime = 0;
            _vipData.valid = false;
        }
        //存储
        string json = JsonUtility.ToJson(_vipData);
        // The result is saved on every call, whether the subscription was found or not.
        PlayerPrefs.SetString(VIP_DATA_KEY, json);
        if(onVipTimeChange != null)
        {
            onVipTimeChange();
        }
    }


    /// <summary>
    /// Runs synchronously and calls onFinish at the end, after every step has completed.
    /// </summary>
    public void Init(Action onFinish = null)
    {
        DoInit(onFinish);
    }
    void DoInit(Action onFinish)
    {
        // The order matters below: VIP data, then chapters, then the saved position that indexes
        // into them, and InitLevelData last.
        Debug.Log("初始化");
        //订阅信息
        try
        {
            // JsonUtility.FromJson throws on malformed JSON. The empty catch swallows that and
            // leaves the default VipDataEntity in place.
            if (PlayerPrefs.HasKey(VIP_DATA_KEY))
            {
                string json = PlayerPrefs.GetString(VIP_DATA_KEY);
                _vipData =  JsonUtility.FromJson<VipDataEntity>(json);
            }
        }
        catch
        {

        }

        // Applies purchase info the SDK already has; the callback assigned next handles later
        // changes.
        if (SDKBridge.GetInstance().hasReadIapInfo)
        {
            OnSubInfoChange();
        }
        //监听更新
        SDKBridge.onSubInfoChangeEvent = OnSubInfoChange;
        //加载章节数据
        LoadRuntimeChapterDatas();
        
        WordBanks = new Dictionary<string, WordBank>();
        //单词数据
        UnityEngine.Object[] objs = ResourceManager.LoadAll("WordBank");
        WordBank[] banks = new WordBank[objs.Length];
        for (int i = 0; i < objs.Length; i++)
        {
            banks[i] = objs[i] as WordBank;
            WordBanks[banks[i].name.ToUpper()] = banks[i];
        }

        //额外加题
        if (MonoSingleton<Test>.Instance.IsTest)
        {
            // In test mode the saved extra-word counters are zeroed before being read, so the
            // reads below return 0.
            PlayerPrefs.SetInt("ExtraWordsTotalCount", 0);
            PlayerPrefs.SetInt("ExtraWordCount", 0);

            PlayerPrefs.SetInt("RewardCount", 0);
        }

        int extraWordsTotalCount = PlayerPrefs.GetInt("ExtraWordsTotalCount", 0);
        int extraWordCount = PlayerPrefs.GetInt("ExtraWordCount", 0);
        int rewardCount = PlayerPrefs.GetInt("RewardCount", 0);

        ExtraWord = new ExtraWord();
        ExtraWord.ExtraWordTotalCount = extraWordsTotalCount;
        ExtraWord.ExtraWordCount = extraWordCount;
        ExtraWord.RewardCount = rewardCount;

        // Test mode then overrides the in-memory counts with fixed values, while the saved counts
        // stay zero.
        if (MonoSingleton<Test>.Instance.IsTest)
        {
            ExtraWord.ExtraWordTotalCount = 62;
            ExtraWord.ExtraWordCount = 62;

            ExtraWord.RewardCount = 0;
        }

        // The theme is saved as the enum member's name, with Cheese as the default. Enum.Parse
        // throws if the saved name is not a member.
        string themesState = PlayerPrefs.GetString("ThemesState", ThemesState.Cheese.ToString());
        Themes = ScriptableObject.CreateInstance<Themes>();
        Themes.ThemesState = (ThemesState)Enum.Parse(typeof(ThemesState), themesState);

        // Restores the solved position, defaulting to 0/0/0. SetSovledLv writes it back and needs
        // runtimeChapters already filled.
        int solvedChapterIndex = PlayerPrefs.GetInt("SolvedChapterIndex", 0);
        int solvedSectionIndex = PlayerPrefs.GetInt("SolvedSectionIndex", 0);
        int solvedLevelIndex = PlayerPrefs.GetInt("SolvedLevelIndex", 0);
        solvedLevel = new RuntimeSolvedLevelData();
        SetSovledLv(solvedChapterIndex, solvedSectionIndex, solvedLevelIndex);

        Debug.Log(solvedChapterIndex + "/" + solvedSectionIndex + "/" + solvedLevelIndex + ":" + GetLastLvValue());
        // Read after SetSovledLv, because SetSovledLv does not touch the finish value.
        _finishLvValue = PlayerPrefs.GetInt(FINISH_LV_VALUE_KEY, -1);
        int value = RuntimeSolvedLevelData.GetValue(solvedLevel.ChapterIndex, solvedLevel.SectionIndex, solvedLevel.LevelIndex);
        // This block runs only while the saved check key differs from
        // ConstConfig.VersionIssue_CheckIndex. The key is set to that index at once, so afterwards
        // the block is skipped.
        if(PlayerPrefs.GetInt("Game_VersionIssueCheck", ConstConfig.VersionIssue_origIndex) != ConstConfig.VersionIssue_CheckIndex)//测试无尽模式故事线版本用临时性的代码
        {
            PlayerPrefs.SetInt("Game_VersionIssueCheck", ConstConfig.VersionIssue_CheckIndex);
            if (value > _finishLvValue)
            {
                // Applies only when the saved position is on the last level of the last section of
                // its chapter. All its words must also be found and another chapter must follow.
                // That level is then recorded as finished and the position moves to the first
                // level of the next chapter.
                if(solvedLevel.SectionIndex == runtimeChapters[solvedLevel.ChapterIndex].sections.Count - 1 && solvedLevel.LevelIndex == runtimeChapters[solvedLevel.ChapterIndex].sections[solvedLevel.SectionIndex].lvs.Count - 1)
                {
                    if(LevelDataDao.HasFinishAllWords(solvedLevel.ChapterIndex,solvedLevel.SectionIndex,solvedLevel.LevelIndex) && runtimeChapters.Count - 1 > solvedLevel.ChapterIndex)
                    {
                        FinishLv(solvedLevel.ChapterIndex, solvedLevel.SectionIndex, solvedLevel.LevelIndex);
                        SetSovledLv(solvedLevel.ChapterIndex + 1, 0, 0);
                        // Recomputed so the check below compares the new position, not the old
                        // one.
                        value = RuntimeSolvedLevelData.GetValue(solvedLevel.ChapterIndex, solvedLevel.SectionIndex, solvedLevel.LevelIndex);
                    }                   
                }
            }
        }
        

        // When the saved position is at or behind the finish value, it moves to the start of the
        // next chapter if one exists. On the last chapter it stays where it is.
        if (value <= _finishLvValue)
        {
            if (runtimeChapters.Count - 1 > solvedLevel.ChapterIndex)
            {
                SetSovledLv(solvedLevel.ChapterIndex + 1, 0, 0);
            }
        }

        // The DeleteAds flag is saved as 0/1 by RemoveAds and converted back with
        // Common_Expand.IntToBool.
        _allwaysAdsRemove = Common_Expand.IntToBool(PlayerPrefs.GetInt("DeleteAds", 0));

        IsNewPlay = Common_Expand.IntToBool(PlayerPrefs.GetInt("IsNewPlay", 1));
        // Defaults to 1, so notifications count as on until something saves 0.
        isNotification = Common_Expand.IntToBool(PlayerPrefs.GetInt("isNotification", 1));

        year = PlayerPrefs.GetInt("year", 0);
        month = PlayerPrefs.GetInt("month", 0);
        day = PlayerPrefs.GetInt("day", 0);
        runningDays = PlayerPrefs.GetInt("runningDays", 0);


        // Runs last so the current-level fields pick up any chapter advance made above.
        InitLevelData();
        if (onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>
    /// Clears the list, then parses each non-empty piece. Splitting "3||5" on '|' gives 3 and 5.
    /// Convert.ToInt32 throws FormatException on a non-numeric piece.
    /// </summary>
    void InitContainer(List<int> container, string[] values)
    {
        container.Clear();
        foreach (string s in values)
        {
            if (s != string.Empty)
            {
                container.Add(Convert.ToInt32(s));
            }
        }
    }


    public void FinishGuid()
    {
        IsNewPlay = false;
        // Saved as 0, so the next DoInit restores IsNewPlay as false.
        PlayerPrefs.SetInt("IsNewPlay", 0);
    }

    public void RemoveAds()
    {
        // The flag is saved before the field is set, so removal survives restarts and is read back
        // in DoInit.
        PlayerPrefs.SetInt("DeleteAds", 1);
        _allwaysAdsRemove = true;
    }
    /// <summary>
    /// 设置会员信息
    /// </summary>
    public void SetVipData(bool autoRenewing,bool valid)
    {
        // subTime is stamped with the current local time through DateUtil. hasBuy is only ever set
        // to true here; valid=false leaves it unchanged.
        _vipData.autoRenewing = autoRenewing;
        DateTime now = DateTime.Now;
        _vipData.subTime = DateUtil.GetTimeStamp(now);
        _vipData.valid = valid;
        if (valid)
        {
            _vipData.hasBuy = true;
        }

        //存储
        string json = JsonUtility.ToJson(_vipData);
        PlayerPrefs.SetString(VIP_DATA_KEY, json);
        if (onVipTimeChange != null)
        {
            onVipTimeChange();
        }
    }
    ///<summary>
    ///设置领取会员订阅奖励时间，一天一发
    ///</summary>
    public void SetRewardVipTime(long rewardTime)
    {
        // Saves the reward time but does not raise onVipTimeChange.
        _vipData.rewardTime = rewardTime;
        //存储
        string json = JsonUtility.ToJson(_vipData);
        PlayerPrefs.SetString(VIP_DATA_KEY, json);
    }
    /// <summary>
    /// 是否有会员奖励,会员订阅并且距离上次领取一天了
    /// </summary>
    /// <returns></returns>
    public bool HasVipReward()
    {
        // True only for a valid subscription when now is later than the last reward time and
        // DateUtil.IsSameDay says the two are on different days.
        if (VipData.valid)
        {            
            DateTime lastTime = DateUtil.ParseTimeStamp(VipData.rewardTime);
            DateTime now = DateTime.Now;
            if (now.Ticks > lastTime.Ticks && !DateUtil.IsSameDay(lastTime, now))
            {
                return true;
            }
        }
        return false;
    }

    public void AddGold(int value)
    {
        // Reads through GetGoldValue, so the first change starts from SDKInfo.Inst.StartGold. With
        // a balance of 100, AddGold(-30) saves 70 and raises onGoldChange(-30).
        int goldValue = GetGoldValue();
        int afterValue = goldValue + value;
        PlayerPrefs.SetInt(COIN_KEY, afterValue);
        if (onGoldChange != null)
        {
            onGoldChange(value);
        }
    }

    /// <summary>
    /// 获取当前金钱数量
    /// </summary>
    /// <returns></returns>
    public int GetGoldValue()
    {
        // SDKInfo.Inst.StartGold is returned while the coin key has never been saved.
        int goldValue = PlayerPrefs.GetInt(COIN_KEY, SDKInfo.Inst.StartGold);
        return goldValue;
    }

    /// <summary>
    /// Saves the indices first, then copies them and their names into solvedLevel. Each index must
    /// be in range for runtimeChapters, that chapter's Sections and that section's lvs.
    /// </summary>
    public void SetSovledLv(int chapterIndex,int sectionIndex,int lvIndex)
    {
        PlayerPrefs.SetInt("SolvedChapterIndex", chapterIndex);
        PlayerPrefs.SetInt("SolvedSectionIndex", sectionIndex);
        PlayerPrefs.SetInt("SolvedLevelIndex", lvIndex);

        solvedLevel.ChapterIndex = chapterIndex;
        solvedLevel.SectionIndex = sectionIndex;
        solvedLevel.LevelIndex = lvIndex;
        RuntimeChapterDomain chap = runtimeChapters[chapterIndex];
        solvedLevel.ChpaterName = chap.chapter.ChapterName;
        solvedLevel.SectionName = chap.chapter.Sections[sectionIndex];
        solvedLevel.LevelName = chap.sections[sectionIndex].lvs[lvIndex].name;
    }
    /// <summary>
    /// 设置已经完成的关卡
    /// </summary>
    /// <param name="chapterIndex"></param>
    /// <param name="sectionIndex"></param>
    /// <param name="lvIndex"></param>
    public void FinishLv(int chapterIndex,int sectionIndex,int lvIndex)
    {
        // Only raises the stored value, so finishing an earlier level again leaves it unchanged.
        int value = RuntimeSolvedLevelData.GetValue(chapterIndex, sectionIndex, lvIndex);
        if (value > _finishLvValue)
        {
            _finishLvValue = value;
            PlayerPrefs.SetInt(FINISH_LV_VALUE_KEY, _finishLvValue);
        }

    }
    /// <summary>
    /// 存储章节和关卡进度，动画名字，转移到驻地
    /// </summary>
    /// <param name="chapterName"></param>
    /// <param name="sectionName"></param>
    public void SetSovledChapterAndSectionName(string chapterName, string sectionName)
    {
        // Updates names only; the indices stay the same. DoInit does not read these keys and
        // rebuilds the names from the indices through SetSovledLv.
        PlayerPrefs.SetString("SolvedChapterName", chapterName);
        PlayerPrefs.SetString("SolvedSectionName", sectionName);

        solvedLevel.ChpaterName = chapterName;
        solvedLevel.SectionName = sectionName;
    }
    /// <summary>
    /// 因为已完成单词进度更改为等于未完成单词，不需要动画
    /// </summary>
    /// <param name="lvName"></param>
    public void SetSovledLvName(string lvName)
    {
        // Changes only the stored and in-memory level name. DoInit does not read this key back.
        PlayerPrefs.SetString("SolvedLevelName", lvName);
        solvedLevel.LevelName = lvName;
    }
    

    /// <summary>
    /// 游戏中设置当前关卡
    /// </summary>
    /// <param name="chapterIndex"></param>
    /// <param name="sectionIndex"></param>
    /// <param name="lvIndex"></param>
    public void SetCurrentLv(int chapterIndex, int sectionIndex, int lvIndex)
    {
        // Sets in-memory state only. Nothing is saved, and solvedLevel is left as it is.
        ChapterIndex = chapterIndex;
        SectionIndex = sectionIndex;
        LevelIndex = lvIndex;
        RuntimeChapterDomain chap = runtimeChapters[ChapterIndex];
        ChapterName = chap.chapter.ChapterName;
        SectionName = chap.chapter.Sections[sectionIndex];
        SectionCount = chap.chapter.Sections.Count;
        LettersCount = chap.chapter.letterCount;
        LevelName = chap.sections[sectionIndex].lvs[lvIndex].name;
    }
    /// <summary>
    /// 获取已完成的最后一关数值
    /// </summary>
    /// <returns></returns>
    public int GetLastLvValue()
    {
        // Returns the value of the last level in the last section of the last chapter. It logs an
        // error when that chapter has no sections.
        RuntimeChapterDomain lastChapDomain = runtimeChapters[runtimeChapters.Count - 1];
        if(lastChapDomain.sections.Count == 0)
        {
            Debug.LogError("section count of last chapter need to large than  zero");
        }
        RuntimeSectionDomain lastSection = lastChapDomain.sections[lastChapDomain.sections.Count - 1];
        int lastValue = RuntimeSolvedLevelData.GetValue(runtimeChapters.Count - 1, lastChapDomain.sections.Count - 1, lastSection.lvs.Count - 1);
        return lastValue;
    }

    private void Start()
    {
        // Cancels a previously scheduled notification, then schedules the free-spin one if
        // enabled. Start may run before Init, in which case isNotification still holds its field
        // default of true.
        NotificationManager.GetInstance().notification_cancel(2);
        if(isNotification)
        {
            NotificationManager.GetInstance().notification_free_spin(Function.GetNextNotifyTime());
        }
    }
    void Update()
    {
        if(debugData.changeGold)
        {
            debugData.changeGold = false;
            int before = GetGoldValue();
            // Turns the target into a difference for AddGold. With a balance of 120 and a target
            // of 200, it calls AddGold(80).
            int offValue = debugData.gold - before;
            AddGold(offValue);
        }
    }
    /// <summary>
    /// Uses the current-level indices, not solvedLevel.
    /// </summary>
    public RuntimeSectionDomain GetCurrentSectionDomain()
    {
        return runtimeChapters[ChapterIndex].sections[SectionIndex];
    }
    public GameLevel GetCurrentLv()
    {
        return runtimeChapters[ChapterIndex].sections[SectionIndex].lvs[LevelIndex];
    }
    public void InitLevelData()
    {
        ChapterIndex = solvedLevel.ChapterIndex;
        SectionIndex = solvedLevel.SectionIndex;
        LevelIndex = solvedLevel.LevelIndex;
        ChapterName = solvedLevel.ChpaterName;
        SectionName = solvedLevel.SectionName;
        LevelName = solvedLevel.LevelName;
        LettersCount = runtimeChapters[ChapterIndex].chapter.letterCount;
        SectionCount = runtimeChapters[ChapterIndex].chapter.Sections.Count;
    }

    /// <summary>
    /// True unless the saved year, month and day equal today. Before any date is saved they read as
    /// 0, so it returns true.
    /// </summary>
    public bool isShowDaily()
    {
        return !(year == DateTime.Today.Year && month == DateTime.Today.Month && day == DateTime.Today.Day);
    }

    public static int GetTodaysDate()
    {
        // Whole days since 1970-01-01 using local time. The cast truncates, so 1.9 days gives 1.
        return (int)(DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalDays;
    }

    /// <summary>
    /// Convert C# Time to TimeStamp (10 char string)
    /// </summary>
    public static string GetTimeStamp()
    {
        // UTC seconds since the epoch as a decimal string. Convert.ToInt64 on a double rounds to
        // the nearest whole second instead of truncating.
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
    }
    /// <summary>
    /// Convert C# Time to TimeStamp (10 char int64)
    /// </summary>
    public static Int64 GetTimeStampToInt64()
    {
        // Same value as GetTimeStamp but numeric. Stored strings written by GetTimeStamp are
        // parsed back and subtracted from it.
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
    }

    /// <summary>
    /// Stored as a string. The setter saves the current time from GetTimeStamp, not the assigned
    /// value.
    /// </summary>
    static Int64 GoldDoubleStartTime
    {
        get { return Int64.Parse(PlayerPrefs.GetString("GoldDoubleStartTime", "0")); }
        set { PlayerPrefs.SetString("GoldDoubleStartTime", GetTimeStamp()); }
    }

    public static float GoldDoubleDays
    {
        get { return PlayerPrefs.GetFloat("GetGoldDoubleDays", 0); }
        set {
            PlayerPrefs.SetFloat("GetGoldDoubleDays", value);
            // A positive day count also restamps the start time; zero or negative only saves the
            // count.
            if(value>0)GoldDoubleStartTime = GetTimeStampToInt64();
        }
    }

    public static bool isGoldDouble
    {
        get
        {
            // Depends only on CoinRewardTimeLeftSeconds, whose getter may reset the saved total to
            // 0 when the time has run out.
            return CoinRewardTimeLeftSeconds > 0;
        }
    }

    public static int GoldDoubleTimes
    {
        get { return PlayerPrefs.GetInt("GoldDoubleTimes", 0); }
        set {
            // Only increases: setting 3 while 5 is saved leaves 5.
            if(value > PlayerPrefs.GetInt("GoldDoubleTimes", 0)) PlayerPrefs.SetInt("GoldDoubleTimes", value);
        }
    }

    public static int IsGoldDoublePurchased(int index)
    {
        // One 0/1 flag per index; index 2 uses the key IsGoldDoublePurchased2.
        return PlayerPrefs.GetInt("IsGoldDoublePurchased" + index, 0);
    }
    public static void SetGoldDoublePurchased(int index)
    {
        PlayerPrefs.SetInt("IsGoldDoublePurchased" + index, 1);
    }

    /// <summary>
    /// is double gold system available.
    /// </summary>
    public static bool isReadyToSpin
    {
        get
        {
            int value = PlayerPrefs.GetInt("isReadyToSpin", 1);
            // A stored 0 turns back to 1 and is saved once more than spinDelayTimeInMinute*60
            // seconds have passed since lastSpinTime. With a delay of 30 minutes it is ready at
            // 1801 seconds but not at 1800.
            if (value == 0 && (GetTimeStampToInt64() - Convert.ToInt64(PlayerPrefs.GetString("lastSpinTime", "0"))) > SDKInfo.Inst.spinDelayTimeInMinute * 60)
            {
                value = 1;
                PlayerPrefs.SetInt("isReadyToSpin", 1);
            }
            return value == 1;
        }
        set
        {
            PlayerPrefs.SetInt("isReadyToSpin", ((value == true) ? 1 : 0));
            // Setting false records the spin time that the cooldown is measured from.
            if (!value) PlayerPrefs.SetString("lastSpinTime", GetTimeStamp());
        }
    }

    public static int SpinCDTimeLeft
    {
        get
        {
            // Remaining cooldown, clamped at 0. With a 30-minute delay and 600 seconds elapsed, it
            // returns 1200. It does not read the isReadyToSpin flag.
            int seconds = SDKInfo.Inst.spinDelayTimeInMinute * 60 - (int)(GetTimeStampToInt64() - Convert.ToInt64(PlayerPrefs.GetString("lastSpinTime", "0")));
            if (seconds > 0) return seconds;
            else return 0;
        }
    }
    /// <summary>
    /// 5关免费金币是否已经处于开始状态，查询是否到了开始时间
    /// </summary>
    /// <returns></returns>
    public bool HasStartFiveLevels()
    {
        System.DateTime nowTime = System.DateTime.Now;

        // The start time is kept as a DateTime.ToBinary value in string form. When missing, it
        // becomes 0, which DateTime.FromBinary turns into year 1, so this returns false.
        string json = PlayerPrefs.GetString("fiveLevelStartTime");
        long timeStamp = 0;
        if (!json.Equals(string.Empty))
        {
            timeStamp = Convert.ToInt64(json);
        }
        System.DateTime startTime = System.DateTime.FromBinary(timeStamp);

        // True only within 24 hours of the saved start time.
        if (nowTime.Subtract(startTime).TotalDays >= 1)
            return false;
        else
            return true;

    }
    /// <summary>
    /// 5关免费金币
    /// </summary>
    public bool isFiveLevelsReady
    {
        get
        {
            bool isReady = true;
            // Ready when the solved chapter has reached GoldX3StartChapter and no event is
            // running. The day number must also be past the saved fiveLevelTimeStamp. When ready,
            // the getter also clears runningFiveLevels.
            if (MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex >= SDKInfo.Inst.GoldX3StartChapter &&!FiveLevelsTime() && GetTodaysDate() > PlayerPrefs.GetInt("fiveLevelTimeStamp", 0))
            {
                PlayerPrefs.SetInt("runningFiveLevels", 0);

                isReady = true;
            }
            else
            {
                isReady = false;
            }

            return isReady;
        }
    }
    //是否start
    public bool isFiveLevelStart
    {
        get
        {
            // Any saved value other than 0 counts as started.
            return PlayerPrefs.GetInt("IsFiveLevelStart", 0) != 0;
        }
        set
        {
            Debug.Log("设置活动开始？ " + value);
            PlayerPrefs.SetInt("IsFiveLevelStart", (value ? 1 : 0));
        }
    }
    public bool FiveLevelsTime()
    {
        // When the event is not flagged as started, this returns false without touching
        // runningFiveLevels.
        if (!isFiveLevelStart)
        {
            return false;
        }

        System.DateTime nowTime = System.DateTime.Now;

        string json = PlayerPrefs.GetString("fiveLevelStartTime");
        long timeStamp = 0;
        if (!json.Equals(string.Empty))
        {
            timeStamp = Convert.ToInt64(json);
        }
        System.DateTime startTime = System.DateTime.FromBinary(timeStamp);

        // Running while fewer than SDKInfo.Inst.FiveLevelCD minutes have passed since the saved
        // start. Once that has elapsed, runningFiveLevels is cleared.
        if (nowTime.Subtract(startTime).TotalMinutes < SDKInfo.Inst.FiveLevelCD)
            return true;
        else
        {
            PlayerPrefs.SetInt("runningFiveLevels", 0);
            return false;
        }
    }

    public static float CoinRewardTimeLeftPercentage
    {
        get
        {
            int totalSeconds = PlayerPrefs.GetInt("CoinRewardTotalSeconds", 0);
            float leftPer = 0;
            // Remaining time as a fraction of the saved total: 900 seconds left of 3600 gives
            // 0.25. It is 0 with no total or once expired.
            if (totalSeconds > 0 && isGoldDouble) leftPer = CoinRewardTimeLeftSeconds * 1.0f / totalSeconds;
            return leftPer;
        }
    }

    public static string CoinRewardTimeLeft
    {
        get
        {
            string result = "time out";
            int seconds = CoinRewardTimeLeftSeconds;
            // Uses strict thresholds and integer division. 90000 gives "1D", 86400 gives "24H",
            // 3600 gives "60MIN", 60 gives "60S", and 0 gives "time out".
            if (seconds > 86400) result = (seconds / 86400).ToString() + "D";
            else if (seconds > 3600) result = (seconds / 3600).ToString() + "H";
            else if (seconds > 60) result = (seconds / 60).ToString() + "MIN";
            else if (seconds > 0) result = seconds.ToString() + "S";
            return result;
        }
    }
    public static int CoinRewardTimeLeftSeconds
    {
        get
        {
            int seconds = PlayerPrefs.GetInt("CoinRewardTotalSeconds", 0);
            // A total of 0 means no active doubling.
            if (seconds <= 0) return 0;
            Int64 timeOffset = (GetTimeStampToInt64()) - Int64.Parse(PlayerPrefs.GetString("CoinRewardStartTime", "0"));
            // If the clock reads earlier than the saved start, the total is cleared and 0 is
            // returned.
            if (timeOffset < 0)
            {
                Debug.LogError("时间被篡改！");
                PlayerPrefs.SetInt("CoinRewardTotalSeconds", 0);
                return 0;
            }
            // With a total of 600 and 250 seconds elapsed, 350 is returned. Once elapsed reaches
            // the total, the total is cleared so later reads stop at the check above.
            int secondsLeft = seconds - (int)timeOffset;
            if (secondsLeft <= 0)
            {
                PlayerPrefs.SetInt("CoinRewardTotalSeconds", 0);
                return 0;
            }
            else return secondsLeft;
        }
        set
        {
            // Setting restarts the clock from now with the new total, so any time still left is
            // replaced, not added.
            PlayerPrefs.SetString("CoinRewardStartTime", GetTimeStamp());
            Debug.Log("翻倍时间加到：" + value);
            PlayerPrefs.SetInt("CoinRewardTotalSeconds", value);
        }

    }



    /// <summary>
    /// 提示免费使用次数
    /// </summary>
    public static int FreeHintTimes
    {
        set
        {
            PlayerPrefs.SetInt("FreeHintTimes", value);
        }
        get
        {
            // Defaults to 0 free hints while nothing has been saved.
            return PlayerPrefs.GetInt("FreeHintTimes", 0);
        }
    }

    /// <summary>
    /// 用户是否进行过谷歌商店付费
    /// </summary>
    public static bool isRMBPlayer
    {
        set
        {
            PlayerPrefs.SetInt("isRMBPlayer", (value ? 1 : 0));
        }
        get
        {
            // Stored as 0/1; only a stored 1 reads as true.
            return PlayerPrefs.GetInt("isRMBPlayer", 0) == 1;
        }
    }

    private static string LastAppVersion
    {
        set
        {
            PlayerPrefs.SetString("LastAppVersion", value);
        }
        get
        {
            // "0.0.0" is returned while no version has been saved.
            return PlayerPrefs.GetString("LastAppVersion", "0.0.0");
        }
    }

    private static DictionaryAssets _gameDictionary;
    /// <summary>
    /// On first access, this loads the asset and gives it a fresh solved list, then fills that list
    /// from PlayerPrefs through SynSolvedWords. The field is assigned first and the helpers use it
    /// directly, so the load does not start again. _NewSolvedWordsAssets is not reset here.
    /// </summary>
    public static DictionaryAssets Dic_GameDictionary //词典数据源
    {
        get
        {
            if (GameData._gameDictionary == null)
            {
                GameData._gameDictionary = Resources.Load<DictionaryAssets>("Dictionary/DictionaryAsset");
                GameData._gameDictionary._SolvedWordsAssets = new List<DictionaryItems>();
                SynSolvedWords();
            }
            return GameData._gameDictionary;
        }

    }

    private static void SynSolvedWords()
    {
        // Saved strings are built by appending "|" plus a word, so an initially empty string
        // becomes "|apple". Splitting that gives an empty first piece, which is skipped.
        string[] solvedwords = GameData.Dic_SolvedWordsInDic.Split(new char[] { '|' });
        for (int i = 0, j = solvedwords.Length; i < j; i++)
        {
            if (solvedwords[i].Length < 1) continue;
            addNewWordToAssets(GameData._gameDictionary._SolvedWordsAssets, solvedwords[i]);
        }
        sortorderWordAssets(GameData._gameDictionary._SolvedWordsAssets);

        string[] newsolvedwords = GameData.Dic_NewSolvedWordsInDic.Split(new char[] { '|' });
        for (int i = 0, j = newsolvedwords.Length; i < j; i++)
        {
            if (newsolvedwords[i].Length < 1) continue;
            addNewWordToAssets(GameData._gameDictionary._NewSolvedWordsAssets, newsolvedwords[i]);
        }
        sortorderWordAssets(GameData._gameDictionary._NewSolvedWordsAssets);
    }



    /// <summary>
    /// Sorts groups by head letter and each group's words in ascending order. With isSynOldVersion
    /// it also appends every word to the saved string and writes it back. It may then set the gift
    /// open count.
    /// </summary>
    private static void sortorderWordAssets(List<DictionaryItems> WordsAssets, bool isSynOldVersion = false)
    {
        int count = 0;
        StringBuilder sb = new StringBuilder();
        sb.Append(Dic_SolvedWordsInDic);
        WordsAssets.Sort((a, b) => a._Head.CompareTo(b._Head));
        for (int i = 0, j = WordsAssets.Count; i < j; i++)
        {
            WordsAssets[i]._Words = WordsAssets[i]._Words.OrderBy(x => x).ToList();
            count += WordsAssets[i]._Words.Count;
            if (isSynOldVersion)
            {
                for (int n = 0, m = WordsAssets[i]._Words.Count; n < m; n++)
                {
                    // No separator is added while the builder holds fewer than 2 characters, so
                    // the first word does not start with '|'.
                    sb.Append((sb.Length < 2) ? string.Empty : "|");
                    sb.Append(WordsAssets[i]._Words[n]);
                }
            }
        }
        if (isSynOldVersion)
        {
            Dic_SolvedWordsInDic = sb.ToString();
            if (SDKInfo.Inst._DicInfos.IsReduceGiftOfOldVersion)
            {
                List<int> giftList = GameData.Dic_GiftReadyList;
                Debug.Log(giftList.Count);
                // Sets the open count to the second-to-last ready threshold: a ready list of 30,
                // 60 and 100 gives 60.
                if (giftList.Count > 1) Dic_GiftOpenCount = giftList[giftList.Count - 2];
                Debug.Log("老用户精简后礼包数" + GameData.Dic_GiftReadyList.Count);
            }
        }
    }

    /// <summary>
    /// Adds each word through the single-word overload below, with the same grouping and duplicate
    /// rules.
    /// </summary>
    private static void addNewWordToAssets(List<DictionaryItems> WordsAssets, string[] newWords)
    {
        for (int i = 0, j = newWords.Length; i < j; i++)
        {
            addNewWordToAssets(WordsAssets, newWords[i]);
        }
    }

    private static void addNewWordToAssets(List<DictionaryItems> WordsAssets, string newWord)
    {
        // Words shorter than two characters are ignored. "Apple" goes into the "A" group as
        // "apple", and a word already in its group is not added twice. Nothing is sorted here;
        // callers sort afterwards.
        if (newWord.Length < 2) return;
        string head = newWord.Substring(0, 1).ToUpper();
        bool isAddByNewAsset = true;
        for (int i = 0, j = WordsAssets.Count; i < j; i++)
        {
            if (WordsAssets[i]._Head == head)
            {
                isAddByNewAsset = false;
                if (!WordsAssets[i]._Words.Contains(newWord.ToLower())) WordsAssets[i]._Words.Add(newWord.ToLower());
                break;
            }
        }
        if (isAddByNewAsset)
        {
            DictionaryItems newAsset = new DictionaryItems();
            newAsset._Head = head;
            newAsset._Words.Add(newWord.ToLower());
            WordsAssets.Add(newAsset);
        }
    }
    public static void Dic_AddSolvedWord(string newWord)
    {
        // A word already present in its group returns early, so the new-solved list, saved strings
        // and counts stay unchanged. Unlike addNewWordToAssets, there is no minimum length check
        // before this point.
        string head = newWord.Substring(0, 1).ToUpper();
        bool isAddByNewAsset = true;
        for (int i = 0, j = Dic_GameDictionary._SolvedWordsAssets.Count; i < j; i++)
        {
            if (Dic_GameDictionary._SolvedWordsAssets[i]._Head == head)
            {
                isAddByNewAsset = false;
                if (!Dic_GameDictionary._SolvedWordsAssets[i]._Words.Contains(newWord.ToLower()))
                {
                    Dic_GameDictionary._SolvedWordsAssets[i]._Words.Add(newWord.ToLower());
                    // The group is re-sorted after each insert so its words stay in order without
                    // a separate sort step.
                    Dic_GameDictionary._SolvedWordsAssets[i]._Words = Dic_GameDictionary._SolvedWordsAssets[i]._Words.OrderBy(x => x).ToList();
                }
                else return;
                break;
            }
        }
        if (isAddByNewAsset)
        {
            DictionaryItems newAsset = new DictionaryItems();
            newAsset._Head = head;
            newAsset._Words.Add(newWord.ToLower());
            Dic_GameDictionary._SolvedWordsAssets.Add(newAsset);
        }
        addNewWordToAssets(Dic_GameDictionary._NewSolvedWordsAssets, newWord);

        // Both group lists are reordered by head, since a new group is appended at the end.
        Dic_GameDictionary._SolvedWordsAssets = Dic_GameDictionary._SolvedWordsAssets.OrderBy(x => x._Head).ToList();
        Dic_GameDictionary._NewSolvedWordsAssets = Dic_GameDictionary._NewSolvedWordsAssets.OrderBy(x => x._Head).ToList();
        // The saved strings get the word as passed in, not lower-cased. Setting the cached counts
        // to -1 makes the next read recount them.
        Dic_SolvedWordsInDic = Dic_SolvedWordsInDic + "|" + newWord;
        Dic_TotalSolvedWords = -1;
        Dic_NewSolvedWordsInDic = Dic_NewSolvedWordsInDic + "|" + newWord;
        Dic_TotalNewSolvedWords = -1;
    }


    public static string Dic_SolvedWordsInDic
    {
        set
        {
            // Only a strictly longer string is saved. Anything shorter or of equal length logs a
            // warning and keeps the stored text, so only Dic_ClearSolvedWordsInDic can empty it.
            if (value.Length > Dic_SolvedWordsInDic.Length) PlayerPrefs.SetString("Dic_SolvedWordsInDic", value);
            else Debug.LogWarning("已解锁词典单词数据丢失？");
        }
        get
        {
            return PlayerPrefs.GetString("Dic_SolvedWordsInDic", string.Empty);
        }
    }
    private static void Dic_ClearSolvedWordsInDic()
    {
        PlayerPrefs.DeleteKey("Dic_SolvedWordsInDic");
    }
    public static string Dic_NewSolvedWordsInDic
    {
        set
        {
            // Unlike the solved-word string, this one has no length guard, so CleanNewSolvedWord
            // can set it to empty.
            PlayerPrefs.SetString("Dic_NewSolvedWordsInDic", value);
        }
        get
        {
            return PlayerPrefs.GetString("Dic_NewSolvedWordsInDic", string.Empty);
        }
    }
    /// <summary>
    /// 当前词典索引
    /// </summary>
    public static int Dic_CurrentTagIndex
    {
        set
        {
            // Index into _DictionaryAssets that picks the current head letter.
            PlayerPrefs.SetInt("Dic_CurrentTagIndex", value);
        }
        get
        {
            return PlayerPrefs.GetInt("Dic_CurrentTagIndex", 0);
        }
    }
    /// <summary>
    /// 当前词典开头字母
    /// </summary>
    public static string Dic_CurrentTagHead
    {
        get
        {
            // Returns Dic_HeadNull when the saved index is not below the asset count.
            if (GameData.Dic_GameDictionary._DictionaryAssets.Count > Dic_CurrentTagIndex) return GameData.Dic_GameDictionary._DictionaryAssets[Dic_CurrentTagIndex]._Head;
            else return Dic_HeadNull;
        }
    }
    /// <summary>
    /// 当前已解锁词典索引
    /// </summary>
    public static int Dic_CurrentSolvedIndex
    {
        get
        {
            // Returns the position of the solved group whose head matches the current tag, or -1
            // if there is no match or no valid tag.
            if (Dic_CurrentTagHead != Dic_HeadNull)
            {
                for (int i = 0, j = GameData.Dic_GameDictionary._SolvedWordsAssets.Count; i < j; i++)
                {
                    if (GameData.Dic_GameDictionary._SolvedWordsAssets[i]._Head == Dic_CurrentTagHead) return i;
                }
            }
            return -1;
        }
    }
    /// <summary>
    /// 当前新解锁词典索引
    /// </summary>
    public static int Dic_CurrentNewSolvedIndex
    {
        get
        {
            // Same search as Dic_CurrentSolvedIndex, but over the new-solved groups.
            if (Dic_CurrentTagHead != Dic_HeadNull)
            {
                for (int i = 0, j = GameData.Dic_GameDictionary._NewSolvedWordsAssets.Count; i < j; i++)
                {
                    if (GameData.Dic_GameDictionary._NewSolvedWordsAssets[i]._Head == Dic_CurrentTagHead) return i;
                }
            }
            return -1;
        }
    }
    /// <summary>
    /// 词典单词总数
    /// </summary>
    public static int Dic_TotalWords
    {
        get
        {
            // Counted once and cached. Nothing in this class resets it to -1.
            if (GameData._dic_totalWords == -1)
            {
                GameData._dic_totalWords = CountWords(GameData.Dic_GameDictionary._DictionaryAssets);
            }
            return GameData._dic_totalWords;
        }
    }
    /// <summary>
    /// 词典已解锁单词总数
    /// </summary>
    public static int Dic_TotalSolvedWords
    {
        get
        {
            // -1 means the cache is stale. The setter is used to invalidate it so the next read
            // recounts the solved groups.
            if (GameData._dic_totalSolvedWords == -1)
            {
                GameData._dic_totalSolvedWords = CountWords(GameData.Dic_GameDictionary._SolvedWordsAssets);
            }
            return GameData._dic_totalSolvedWords;
        }
        set
        {
            GameData._dic_totalSolvedWords = value;
        }
    }

    public static int Dic_TotalNewSolvedWords
    {
        get
        {
            // Same -1 invalidation as the solved count, but for the new-solved groups.
            if (GameData._dic_totalNewSolvedWords == -1)
            {
                GameData._dic_totalNewSolvedWords = CountWords(GameData.Dic_GameDictionary._NewSolvedWordsAssets);
            }
            return GameData._dic_totalNewSolvedWords;
        }
        set
        {
            GameData._dic_totalNewSolvedWords = value;
        }
    }

    private static int CountWords(List<DictionaryItems> list)
    {
        int result = 0;
        // Sums the word counts of all groups; an empty list gives 0.
        for (int i = 0, j = list.Count; i < j; i++)
        {
            result += list[i]._Words.Count;
        }
        return result;
    }


    public static void CleanNewSolvedWord()
    {
        // Clears the in-memory list, sets the cached count to 0 and empties the saved string, all
        // in one step.
        GameData.Dic_GameDictionary._NewSolvedWordsAssets = new List<DictionaryItems>();
        Dic_TotalNewSolvedWords = 0;
        Dic_NewSolvedWordsInDic = string.Empty;
    }
    public static void CleanNewSolvedWordOfCurrent()
    {
        // Removes only the in-memory group for the current head letter and marks the count stale.
        // The saved Dic_NewSolvedWordsInDic string is left as it is.
        if (Dic_CurrentNewSolvedIndex != -1)
        {
            GameData.Dic_GameDictionary._NewSolvedWordsAssets.RemoveAt(Dic_CurrentNewSolvedIndex);
            Dic_TotalNewSolvedWords = -1;
        }
    }
    /// <summary>
    /// 赛普礼包已领取渠数存储，当单词可以领取但开始结算时未领取，则不视为领取
    /// </summary>
    public static int Dic_GiftOpenCount
    {
        set
        {
            PlayerPrefs.SetInt("Dic_GiftOpenCount", value);
        }
        get
        {
            // Holds a cumulative word threshold. The gift getters below walk thresholds up to it
            // and past it.
            return PlayerPrefs.GetInt("Dic_GiftOpenCount", 0);
        }
    }

    public static List<int> Dic_GiftReadyList
    {
        get
        {
            // Builds cumulative thresholds from GiftWordsList and repeats the last step once the
            // list runs out. It keeps those within the solved count and above the open count. With
            // steps 10, 20 and 30, 75 solved and an open count of 10, it returns 30 and 60.
            int tmpTotalWords = 0;
            int tmpGifIndex = 0;
            List<int> result = new List<int>();
            if (SDKInfo.Inst._DicInfos.GiftWordsList.Length > 0)
            {
                while (Dic_TotalSolvedWords >= tmpTotalWords)
                {
                    if (tmpGifIndex >= SDKInfo.Inst._DicInfos.GiftWordsList.Length) tmpGifIndex = SDKInfo.Inst._DicInfos.GiftWordsList.Length - 1;
                    tmpTotalWords += SDKInfo.Inst._DicInfos.GiftWordsList[tmpGifIndex];
                    if (tmpTotalWords <= Dic_TotalSolvedWords && tmpTotalWords > Dic_GiftOpenCount) result.Add(tmpTotalWords);
                    tmpGifIndex++;
                }
            }
            return result;
        }
    }
    /// <summary>
    /// 全词典单词下一渠赛普礼包金币数
    /// </summary>
    public static int Dic_NextGiftCount
    {
        get
        {
            int tmpTotalWords = 0;
            int tmpGifIndex = 0;
            // Returns the first cumulative threshold strictly above the solved count, capped at
            // the total word count. With steps 10, 20 and 30 and 60 solved, it returns 90, or 80
            // if the dictionary holds only 80 words.
            while (Dic_TotalSolvedWords >= tmpTotalWords)
            {
                if (tmpGifIndex >= SDKInfo.Inst._DicInfos.GiftWordsList.Length) tmpGifIndex = SDKInfo.Inst._DicInfos.GiftWordsList.Length - 1;
                tmpTotalWords += SDKInfo.Inst._DicInfos.GiftWordsList[tmpGifIndex];
                tmpGifIndex++;
            }
            return Mathf.Min(tmpTotalWords, Dic_TotalWords);
        }
    }
    /// <summary>
    /// 赛普礼包当前渠正在解锁对应金币数
    /// </summary>
    public static int Dic_CurrentGiftGold
    {
        get
        {
            int tmpTotalWords = 0;
            int tmpGifIndex = 0;
            // Walks until the cumulative threshold passes the open count, then reads the gold for
            // that step. With steps 10, 20 and 30 and an open count of 30, it stops at 60 and
            // returns GiftGoldsList[2]. The index is clamped to the last gold entry.
            while (Dic_GiftOpenCount >= tmpTotalWords)
            {
                if (tmpGifIndex >= SDKInfo.Inst._DicInfos.GiftWordsList.Length) tmpTotalWords += SDKInfo.Inst._DicInfos.GiftWordsList[SDKInfo.Inst._DicInfos.GiftWordsList.Length - 1];
                else tmpTotalWords += SDKInfo.Inst._DicInfos.GiftWordsList[tmpGifIndex];
                tmpGifIndex++;
            }
            tmpGifIndex--;
            if (tmpGifIndex >= SDKInfo.Inst._DicInfos.GiftGoldsList.Length) tmpGifIndex = SDKInfo.Inst._DicInfos.GiftGoldsList.Length - 1;
            return SDKInfo.Inst._DicInfos.GiftGoldsList[tmpGifIndex];
        }
    }
    /// <summary>
    /// 赛普礼包当前渠正在解锁详细单词数目
    /// </summary>
    public static int Dic_CurrentGiftCount
    {
        get
        {
            int tmpTotalWords = 0;
            int tmpGifIndex = 0;
            // Returns how many words the step after the open count needs. An open count of 30 with
            // steps 10, 20 and 30 returns 30. Once the walk passes the end of the list, the last
            // entry is returned.
            while (Dic_GiftOpenCount >= tmpTotalWords)
            {
                if (tmpGifIndex >= SDKInfo.Inst._DicInfos.GiftWordsList.Length) return SDKInfo.Inst._DicInfos.GiftWordsList[SDKInfo.Inst._DicInfos.GiftWordsList.Length - 1];
                tmpTotalWords += SDKInfo.Inst._DicInfos.GiftWordsList[tmpGifIndex];
                tmpGifIndex++;
            }
            tmpGifIndex--;
            return SDKInfo.Inst._DicInfos.GiftWordsList[tmpGifIndex];
        }
    }
    public static bool Dic_IsFirstGift
    {
        get
        {
            return PlayerPrefs.GetInt("Dic_IsFirstGift", 1) == 1;
        }
        set
        {
            // Only false is saved; assigning true changes nothing, so the flag never resets.
            if (!value) PlayerPrefs.SetInt("Dic_IsFirstGift", 0);
        }
    }
    public static string Dic_WordLock = "????";
    /// <summary>
    /// Heads are single upper-cased characters, so this value cannot match a real group.
    /// </summary>
    public static string Dic_HeadNull = "null";

    /// <summary>
    /// -1 marks each cached count as not yet computed.
    /// </summary>
    private static int _dic_totalWords = -1;
    private static int _dic_totalSolvedWords = -1;
    private static int _dic_totalNewSolvedWords = -1;

}
