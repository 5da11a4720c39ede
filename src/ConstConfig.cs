/*
 * Holds the program's shared constants in one class: object and child names, folder and key
 * strings, animation state names paired with float durations, and three integers. Every member is
 * a const, so the C# compiler copies each value into the code that reads it, and a changed value
 * reaches callers only when they are rebuilt. Many members share a string value, so lookups made
 * through different names can hit the same object or key. Other members differ from each other
 * only in case or in one letter.
 */
using UnityEngine;

/// <summary>
/// The class has only const members and holds no state; callers reach each value through the type
/// name, as in ConstConfig.Word.
/// </summary>
public class ConstConfig
{
    /// <summary>
    /// These four key strings each equal their field name, so the name can be read as the stored
    /// text.
    /// </summary>
    public const string SelectedWord = "SelectedWord";
    public const string ExtraWordsTotalCount = "ExtraWordsTotalCount";
    public const string ExtraWordCount = "ExtraWordCount";
    public const string RewardCount = "RewardCount";


    /// <summary>
    /// Word, WordPrefixName, BgColorWord and ChildWord all hold the same text "Word", so a search
    /// made with any one of them matches the other three.
    /// </summary>
    public const string Word = "Word";
    /// <summary>
    /// MapWord holds the text "MapWord", which is not Map joined to Word as the WordsMapStar value
    /// "MapStar" orders it.
    /// </summary>
    public const string MapWord = "MapWord";

    /// <summary>
    /// The value is "Map", not the field's own name.
    /// </summary>
    public const string MapFloder = "Map";

    /// <summary>
    /// The two prefixes differ from the folder names below by a trailing s: "HintWord" here against
    /// "HintWords" in WordsHintFloder.
    /// </summary>
    public const string WordPrefixName = "Word";
    public const string WordHintPrefixName = "HintWord";


    /// <summary>
    /// WordsFloder and WordsHintFloder name two sibling folders whose values differ only by the
    /// "Hint" prefix.
    /// </summary>
    public const string WordsFloder = "Words";
    public const string WordsHintFloder = "HintWords";

    /// <summary>
    /// Holds the same text as BgColorEmpty, so the two names are interchangeable wherever a value
    /// is compared.
    /// </summary>
    public const string WordsEmpty = "Empty";
    /// <summary>
    /// Holds the same text as Butterfly further down, so either name finds the same string.
    /// </summary>
    public const string WordsButter = "Butterfly";
    /// <summary>
    /// WordsStar matches BgColorStar. WordsMapStar is "MapStar", while BgColorStarMap is "StarMap",
    /// so the map variants of these two groups do not match each other.
    /// </summary>
    public const string WordsStar = "Star";
    public const string WordsMapStar = "MapStar";


    /// <summary>
    /// Same text as BgColorTransparent.
    /// </summary>
    public const string WordsTransparent = "Transparent";
    /// <summary>
    /// "Untagged" is the name of Unity's built-in default tag, the one an object carries when no
    /// tag has been set.
    /// </summary>
    public const string DefaultTag = "Untagged";
    /// <summary>
    /// "(Clone)" is the suffix Unity's Object.Instantiate appends to the name of each copy it
    /// creates.
    /// </summary>
    public const string Clone = "(Clone)";

    public const string Chapter = "Chapter";
    /// <summary>
    /// Ends with the Clone suffix, but its base is "WordTransparent". Joining WordsTransparent and
    /// Clone would give "Transparent(Clone)" instead, so this value cannot be built from those two
    /// constants.
    /// </summary>
    public const string WordsTransparentName = "WordTransparent(Clone)";

    /// <summary>
    /// One of the class's three int constants. The other two are the version indices at the end.
    /// </summary>
    public const int ExtraWordHeadLength = 2;

    /// <summary>
    /// The text "WordBank" appears only in this member.
    /// </summary>
    public const string WordBank = "WordBank";

    /// <summary>
    /// ThemesFolder and ThemesFile both hold "Themes", so a folder and a file inside it can share
    /// that single word.
    /// </summary>
    public const string ThemesFolder = "Themes";
    public const string ThemesFile = "Themes";

    /// <summary>
    /// Prefab, together with "/" and Canvas, makes up the PrefabCanvas value further down.
    /// </summary>
    public const string Prefab = "Prefab";
    public const string Picture = "Picture";

    /// <summary>
    /// Square differs from ThemesSquare, which adds the "Themes" prefix.
    /// </summary>
    public const string Square = "Square";

    /// <summary>
    /// WordEmpty here is "WordEmpty", while wordEmpty further down is "wordEmpty". The two differ
    /// only in the case of the first letter, so an ordinal comparison treats them as different.
    /// </summary>
    public const string WordBg = "WordBg";
    public const string WordEmpty = "WordEmpty";

    /// <summary>
    /// These five BgColor values form one set. Each value also appears under a Words or Word name
    /// above, except StarMap.
    /// </summary>
    public const string BgColorEmpty = "Empty";
    public const string BgColorWord = "Word";
    public const string BgColorStar = "Star";
    public const string BgColorStarMap = "StarMap";
    public const string BgColorTransparent = "Transparent";

    /// <summary>
    /// ChildWord repeats the "Word" value once more.
    /// </summary>
    public const string ChildWord = "Word";

    /// <summary>
    /// Animation group for the butterfly. Each state name string is followed by a float holding
    /// that state's duration.
    /// </summary>
    public const string ButterflyAnimation = "ButterflyAnimation";
    /// <summary>
    /// Equal to WordsButter.
    /// </summary>
    public const string Butterfly = "Butterfly";
    public const string ButterflyAnimationCf = "cf";
    /// <summary>
    /// At 1.8, the cf duration is the longest in the butterfly group. The next longest are rc and
    /// xh at 1.
    /// </summary>
    public const float ButterflyAnimationCfDuration = 1.8f;
    public const string ButterflyAnimationFei = "fei";
    public const float ButterflyAnimationFeiDuration = 0.6f;
    public const string ButterflyAnimationRc = "rc";
    public const float ButterflyAnimationRcDuration = 1f;
    public const string ButterflyAnimationTc = "tc";
    public const float ButterflyAnimationTcDuration = 0.5f;
    public const string ButterflyAnimationXh = "xh";
    public const float ButterflyAnimationXhDuration = 1f;

    /// <summary>
    /// The bottle group has six state names but only five duration constants, because xh2 has none.
    /// </summary>
    public const string BottleAnimation = "BottleAnimation";
    /// <summary>
    /// The field is named Click, but its value is a different word, so search by value when
    /// matching it against animation data.
    /// </summary>
    public const string BottleAnimationClick = "dianji";
    public const float BottleAnimationClickDuration = 0.567f;
    public const string BottleAnimationShouji = "shouji";
    /// <summary>
    /// The bottle's rc and tc reuse the same state strings as the butterfly group, "rc" and "tc",
    /// but carry different durations: 0.733 against 1 for rc.
    /// </summary>
    public const float BottleAnimationShoujiDuration = 1f;
    public const string BottleAnimationRc = "rc";
    public const float BottleAnimationRcDuration = 0.733f;
    public const string BottleAnimationTc = "tc";
    public const float BottleAnimationTcDuration = 0.5f;
    public const string BottleAnimationXh = "xh";
    public const float BottleAnimationXhDuration = 0.5f;
    /// <summary>
    /// The only bottle state without a paired duration constant.
    /// </summary>
    public const string BottleAnimationXh2 = "xh2";

    /// <summary>
    /// In the logo group the field named Rc holds "cr", the reverse of the "rc" used by every other
    /// group.
    /// </summary>
    public const string LogoAnimation = "LogoAnimation";
    public const string LogoAnimationRc = "cr";
    public const float LogoAnimationRcDuration = 0.833f;
    public const string LogoAnimationTc = "tc";
    public const float LogoAnimationTcDuration = 0.5f;
    public const string LogoAnimationXh = "xh";
    /// <summary>
    /// At 1.5, this xh duration is longer than the butterfly's and the bottle's.
    /// </summary>
    public const float LogoAnimationXhDuration = 1.5f;


    /// <summary>
    /// Chapters and Chapter differ by a trailing s.
    /// </summary>
    public const string Chapters = "Chapters";
    public const string ChapterImage = "ChapterImage";
    public const string ClearImage = "ClearImage";
    public const string ChapterHeadImage = "ChapterHeadImage";
    public const string ChapterNameText = "ChapterNameText";
    /// <summary>
    /// SectionButton, SectionName, LevelButton and the names that follow are plain child names
    /// whose values match their field names.
    /// </summary>
    public const string SectionButton = "SectionButton";
    public const string SectionName = "SectionName";
    public const string LevelButton = "LevelButton";
    public const string LevelButtonBg = "LevelButtonBg";
    public const string LevelText = "LevelText";
    public const string WordsText = "WordsText";

    /// <summary>
    /// SolvedLevel is a separate string from SolvedLevelIndex and SolvedLevelName further down.
    /// </summary>
    public const string SolvedLevel = "SolvedLevel";

    /// <summary>
    /// Equal to Prefab + "/" + Canvas, written out as one literal so it can be a const.
    /// </summary>
    public const string PrefabCanvas = "Prefab/Canvas";

    /// <summary>
    /// Canvas names. Each value equals its field name, including the AnnouncemeCanvas spelling.
    /// </summary>
    public const string LoadingCanvas = "LoadingCanvas";
    public const string StartCanvas = "StartCanvas";
    public const string PlayCanvas = "PlayCanvas";
    public const string PiggyBankCanvas = "PiggyBankCanvas";
    public const string TestUI = "TestUI";
    public const string PiggyBankActivateCanvas = "PiggyBankActivateCanvas";
    public const string PiggyBankIcon = "PiggyBankIcon";
    public const string CommonCanvas = "CommonCanvas";
    public const string ShadeCanvas = "ShadeCanvas";
    public const string QuitCanvas = "QuitCanvas";
    public const string ThemesCanvas = "ThemesCanvas";
    public const string DrawLine = "DrawLine";
    public const string DrawDotLine = "DrawDotLine";
    public const string ExtraWordsCanvas = "ExtraWordsCanvas";
    public const string ExtraWordsImage = "ExtraWordsImage";
    public const string ExtraWordsListCanvas = "ExtraWordsListCanvas";
    public const string ExtraWordsListImage = "ExtraWordsListImage";
    public const string WordsImage = "WordsImage";
    public const string PausedCanvas = "PausedCanvas";
    public const string SettingsCanvas = "SettingsCanvas";
    public const string CollectionCanvas = "CollectionCanvas";
    public const string LevelCanvas = "LevelCanvas";
    public const string ChapterCanvas = "ChapterCanvas";
    public const string CoinShopCanvas = "CoinShopCanvas";
    public const string ThemeClearCanvas = "ThemeClearCanvas";
    /// <summary>
    /// The value keeps the field's spelling, "Announceme", so any object it is matched against must
    /// use that exact text.
    /// </summary>
    public const string AnnouncemeCanvas = "AnnouncemeCanvas";
    public const string TripleGoldCoinBoardCanvas = "TripleGoldCoinBoardCanvas";

    /// <summary>
    /// These three layout names match their field text exactly.
    /// </summary>
    public const string ChapterScrollRect = "ChapterScrollRect";
    public const string ChapterGrid = "ChapterGrid";
    public const string CrosswordAreaImage = "CrosswordAreaImage";

    public const string AreaImage = "AreaImage";
    /// <summary>
    /// These lower-camel fields hold lower-camel values, for example "bottomBorder", so they do not
    /// match capitalised variants.
    /// </summary>
    public const string bottomBorder = "bottomBorder";
    public const string pieImage = "pieImage";
    public const string robImage = "robImage";
    public const string bottleButton = "bottleButton";
    /// <summary>
    /// The value keeps the spelling "Postion" from the field name.
    /// </summary>
    public const string ShuffleCenterPostion = "ShuffleCenterPostion";

    public const string NextButton = "NextButton";
    public const string AdsButton = "AdsButton";
    public const string GoldAdsButton = "GoldAdsButton";
    public const string SectionCoinImage = "SectionCoinImage";
    public const string CollectionButton = "CollectionButton";
    public const string AdsFreeButton = "AdsFreeButton";


    /// <summary>
    /// Value spelled "Contack", as is the field.
    /// </summary>
    public const string ContackButton = "ContackButton";

    public const string PlayButton = "PlayButton";
    public const string LogoImage = "LogoImage";
    public const string LoadingImage = "LoadingImage";

    /// <summary>
    /// The solved-state strings do not all follow their field names. NotSolved holds "NoSolved",
    /// and NotEmptySolved holds "Not solved" with a space and a lower-case s.
    /// </summary>
    public const string SolvedText = "SolvedText";
    public const string Solved = "Solved";
    /// <summary>
    /// The value drops the t of the field name: "NoSolved".
    /// </summary>
    public const string NotSolved = "NoSolved";
    public const string LevelImage = "LevelImage";
    public const string SolvedImage = "SolvedImage";
    public const string Lock = "Lock";
    /// <summary>
    /// The only string in this group that contains a space.
    /// </summary>
    public const string NotEmptySolved = "Not solved";

    /// <summary>
    /// SettingsButton here is "SettingsButton", while SettingButton further down is
    /// "SettingButton". The two are distinct strings.
    /// </summary>
    public const string SettingsButton = "SettingsButton";
    public const string ReturnButton = "ReturnButton";

    public const string Clip = "Clip";
    public const string Clear = "Clear";
    public const string ButtonImage = "ButtonImage";
    public const string LettersText = "LettersText";
    public const string Letters = "Letters";
    public const string CollectionTextImage = "CollectionTextImage";
    public const string Collection = "Collection";
    public const string Text = "Text";
    public const string Reward = "Reward";
    public const string CollectionText = "CollectionText";

    public const string StartButton = "StartButton";

    public const string ExtraButton = "ExtraButton";
    public const string ExtraAds = "ExtraAds";


    public const string CoinText = "CoinText";
    /// <summary>
    /// These three key names are used as flags. Each value equals its field name.
    /// </summary>
    public const string IsMusicOpen = "IsMusicOpen";
    public const string IsSmallBell = "IsSmallBell";
    public const string IsAudioOpen = "IsAudioOpen";

    //音频
    public const string achivement_got = "achivement_got";
    //点击成就完成之后的领取音效
    public const string win = "win";
    // 胜利
    public const string btn_click = "btn_click";
    //按钮点击
    public const string wheel = "wheel";
    //大转盘旋转
    public const string wheel_end = "wheel_end";
    //大转盘旋转停止
    public const string win_package_clear = "win_package_clear";
    //一包胜利
    public const string win_star_show = "win_star_show";
    //星星掉落音效
    public const string gold_got = "gold_got";
    //金币获取
    public const string hint = "hint";
    //使用道具提示
    public const string judge_show = "judge_show";
    //点击验证音效
    public const string shuffle = "shuffle";
    //使用道具洗牌
    public const string word_got = "word_got";
    //答对一个单词
    public const string word_got_extra = "word_got_extra";
    //答对额外词
    public const string word_lined_combo = "word_lined_combo";
    //连击
    public const string word_lined_combo1 = "word_lined_combo1";
    //连击序列1
    public const string word_lined_combo2 = "word_lined_combo2";
    //连击序列2
    public const string word_lined_combo3 = "word_lined_combo3";
    //连击序列3
    public const string word_lined_combo4 = "word_lined_combo4";
    //连击序列4
    public const string word_lined_combo5 = "word_lined_combo5";
    //连击序列5
    public const string word_lined_combo6 = "word_lined_combo6";
    //连击序列6
    public const string word_lined_combo7 = "word_lined_combo7";
    //连击序列7
    public const string word_wrong = "word_wrong";
    //提示答案有误
    public const string word_repeat = "word_repeat";
    //重复答案
    public const string game = "game";
    //游戏 背景音乐
    public const string map = "map";
    //地图 背景音乐
    public const string eventBgMusic = "event";
    //活动 背景音乐
    public const string MusicButton = "MusicButton";
    /// <summary>
    /// The names from here to CoinImage are plain child names whose values match their field text.
    /// </summary>
    public const string MusicImage = "MusicImage";

    public const string SmallBellImage = "SmallBellImage";
    public const string AudioButton = "AudioButton";
    public const string SmallBellButton = "SmallBellButton";
    public const string AudioImage = "AudioImage";
    public const string StopLineImage = "StopLineImage";
    public const string TitleText = "TitleText";
    /// <summary>
    /// "BackGroundBlack" differs from BackGourndBlack further down, which swaps two letters. The
    /// two values never match each other.
    /// </summary>
    public const string BackGroundBlack = "BackGroundBlack";
    public const string ShadowImage = "ShadowImage";
    public const string ClearText = "ClearText";
    public const string CoinImage = "CoinImage";



    /// <summary>
    /// The fire group reuses the "rc", "tc" and "xh" states. Its xh duration, 2.667, is the longest
    /// single duration in the class.
    /// </summary>
    public const string FireAnimation = "FireAnimation";
    public const string FireRcAni = "rc";
    public const float FireRcAniDuration = 0.333f;
    public const string FireTcAni = "tc";
    public const float FireTcAniDuration = 0.167f;
    public const string FireXhAni = "xh";
    public const float FireXhAniDuration = 2.667f;

    /// <summary>
    /// The victory group holds a level set and a section set. They share the durations 0.333, 0.333
    /// and 0.667, and are told apart only by their value prefixes.
    /// </summary>
    public const string VictoryAnimation = "VictoryAnimation";
    public const string VictoryLevelRcAni = "guanqia_rc";
    public const float VictoryLevelRcAniDuration = 0.333f;
    public const string VictoryLevelTcAni = "guanqia_tc";
    public const float VictoryLevelTcAniDuration = 0.333f;
    /// <summary>
    /// The state fields are named with Xhg, while the paired duration fields use Xh.
    /// </summary>
    public const string VictoryLevelXhgAni = "guanqia_xh";
    public const float VictoryLevelXhAniDuration = 0.667f;
    public const string VictorySectionRcAni = "zhangjie_rc";
    public const float VictorySectionRcAniDuration = 0.333f;
    public const string VictorySectionTcAni = "zhangjie_tc";
    public const float VictorySectionTcAniDuration = 0.333f;
    public const string VictorySectionXhgAni = "zhangjie_xh";
    public const float VictorySectionXhAniDuration = 0.667f;


    /// <summary>
    /// Four lower-case words in snake case. well_done is the only one with an underscore.
    /// </summary>
    public const string amazing = "amazing";
    public const string excellent = "excellent";
    public const string marvelous = "marvelous";
    public const string well_done = "well_done";

    public const string Package = "Package";
    public const string PanelImage = "PanelImage";



    /// <summary>
    /// The extra-word group lists four states with no duration constants. Its "dj" value is the
    /// same as FingerAniDj.
    /// </summary>
    public const string ExtraWordAnimation = "ExtraWordAnimation";
    public const string ExtraWordButton = "ExtraWordButton";
    public const string ExtraWordsText = "ExtraWordsText";
    public const string EwClick = "dj";
    public const string EwRc = "rc";
    public const string EwTc = "tc";
    public const string EwXh = "xh";

    public const string HelpButton = "HelpButton";
    public const string CloseButton = "CloseButton";
    public const string ClaimButton = "ClaimButton";
    public const string ResultText = "ResultText";
    public const string FoundText = "FoundText";
    public const string CollectionBgImage = "CollectionBgImage";
    public const string Image = "Image";
    public const string DrText = "DrText";
    public const string JackText = "JackText";

    public const string LevelScrollRect = "LevelScrollRect";
    public const string Return = "Return";
    /// <summary>
    /// scaler and Scaler both hold "Scaler", so the two fields differ only in the case of their
    /// names.
    /// </summary>
    public const string scaler = "Scaler";
    public const string ClipImage = "ClipImage";
    public const string DailyRewardHeadBg = "DailyRewardHeadBg";
    public const string CoinShopLRImage = "CoinShopLRImage";
    public const string CoinShopLLImage = "CoinShopLLImage";
    public const string CoinShopHeadBg = "CoinShopHeadBg";
    public const string CoinShopText = "CoinShopText";
    public const string HeadBgImage = "HeadBgImage";

    public const string ThemeClearHeadBg = "ThemeClearHeadBg";
    public const string SettingsHeadBg = "SettingsHeadBg";
    public const string LowerRightImage = "LowerRightImage";

    public const string BackGround = "BackGround";
    /// <summary>
    /// SectionFireAnimation defines just one state, rc. LoadingAnimation defines rc, xh and tc.
    /// </summary>
    public const string SectionFireAnimation = "SectionFireAnimation";
    public const string SectionFireRc = "rc";
    public const string LoadingAnimation = "LoadingAnimation";
    public const string LoadingRc = "rc";
    public const string LoadingXh = "xh";
    public const string LoadingTc = "tc";

    public const string CollectionImage = "CollectionImage";


    public const string SectionImage = "SectionImage";
    /// <summary>
    /// These are three pairs of keys, one pair each for chapter, section and level. Each pair holds
    /// an Index key and a Name key.
    /// </summary>
    public const string SolvedChapterIndex = "SolvedChapterIndex";
    public const string SolvedChapterName = "SolvedChapterName";
    public const string SolvedSectionIndex = "SolvedSectionIndex";
    public const string SolvedSectionName = "SolvedSectionName";
    public const string SolvedLevelIndex = "SolvedLevelIndex";
    public const string SolvedLevelName = "SolvedLevelName";

    public const string CoinShopScrollRect = "CoinShopScrollRect";
    public const string Scrollbar = "Scrollbar";
    public const string CoinShopImage = "CoinShopImage";
    public const string CoinBoxButton = "CoinBoxButton";

    /// <summary>
    /// The value keeps the letter order "Gournd", so it does not match BackGroundBlack.
    /// </summary>
    public const string BackGourndBlack = "BackGourndBlack";
    public const string Canvas = "Canvas";

    public const string FoundImage = "FoundImage";

    public const string ShuffleButtonBackGround = "ShuffleButtonBackGround";
    /// <summary>
    /// ShuffleButtonBackGround and HintButtonBackGround share the "BackGround" casing used by
    /// BackGround.
    /// </summary>
    public const string HintButtonBackGround = "HintButtonBackGround";

    public const string ShuffleImage = "ShuffleImage";

    public const string BgImage = "BgImage";
    public const string RewardImage = "RewardImage";

    public const string ScrollView = "ScrollView";
    public const string Viewport = "Viewport";
    public const string Content = "Content";


    /// <summary>
    /// "ResutlText" differs from ResultText, so each one matches only its own spelling.
    /// </summary>
    public const string ResutlText = "ResutlText";


    public const string PausedButton = "PausedButton";
    public const string PiggyPurchaseButton = "PiggyPurchaseButton";
    public const string PiggyActivateButton = "PiggyActivateButton";
    public const string DeleteAds = "DeleteAds";
    /// <summary>
    /// SettingButton is distinct from SettingsButton.
    /// </summary>
    public const string SettingButton = "SettingButton";
    public const string ThemesButton = "ThemesButton";
    public const string RateButton = "RateButton";
    public const string GoHomeButton = "GoHomeButton";
    public const string AskFriendButton = "AskFriendButton";
    public const string QuitButton = "QuitButton";


    public const string CoinButton = "CoinButton";
    /// <summary>
    /// Six numbered background names, BgImage1 to BgImage6. They sit beside the unnumbered BgImage.
    /// </summary>
    public const string BgImage1 = "BgImage1";
    public const string BgImage2 = "BgImage2";
    public const string BgImage3 = "BgImage3";
    public const string BgImage4 = "BgImage4";
    public const string BgImage5 = "BgImage5";
    public const string BgImage6 = "BgImage6";
    /// <summary>
    /// isNG, together with isFull, isNotification and the other is-prefixed names, holds values in
    /// lower camel case that match the field names.
    /// </summary>
    public const string isNG = "isNG";
    public const string ShadeImage = "ShadeImage";
    public const string CircularImage = "CircularImage";

    public const string TopImage = "TopImage";
    public const string MiddleImage = "MiddleImage";
    /// <summary>
    /// Differs from WordEmpty only by its lower-case first letter.
    /// </summary>
    public const string wordEmpty = "wordEmpty";

    /// <summary>
    /// The finger group has rc, tc and xh plus dj, with no duration constants.
    /// </summary>
    public const string FingerAnimation = "FingerAnimation";
    public const string FingerAniRc = "rc";
    public const string FingerAniTc = "tc";
    public const string FingerAniXh = "xh";
    public const string FingerAniDj = "dj";
    public const string HintImage = "HintImage";
    public const string LegText = "LegText";
    public const string GelText = "GelText";
    /// <summary>
    /// These three flag names match EwText, BfText and StarText only by theme, not by value.
    /// </summary>
    public const string isExtraWord = "isExtraWord";
    public const string isButterfly = "isButterfly";
    public const string isStar = "isStar";

    public const string ExtraWordImage = "ExtraWordImage";
    public const string BigImage = "BigImage";
    public const string EwText = "EwText";
    public const string BfText = "BfText";
    public const string StarText = "StarText";

    public const string SelectedWordsRawImageBg = "SelectedWordsRawImageBg";
    public const string SelectedWordsRawImage = "SelectedWordsRawImage";
    public const string Hint2Image = "Hint2Image";
    public const string OkButton = "OkButton";
    public const string OkBfButton = "OkBfButton";

    public const string HtpCanvas = "HtpCanvas";
    public const string HelpCanvas = "HelpCanvas";
    public const string EWCanvas = "EWCanvas";
    public const string DailyRewardCanvas = "DailyRewardCanvas";
    public const string CupCanvas = "CupCanvas";

    /// <summary>
    /// Four numbered image names, DisImage1 to DisImage4.
    /// </summary>
    public const string DisImage1 = "DisImage1";
    public const string DisImage2 = "DisImage2";
    public const string DisImage3 = "DisImage3";
    public const string DisImage4 = "DisImage4";
    public const string GoButton = "GoButton";
    public const string BackButton = "BackButton";
    public const string GoImage = "GoImage";
    public const string BackImage = "BackImage";
    public const string Scaler = "Scaler";
    public const string HtpButton = "HtpButton";
    public const string EwButton = "EwButton";

    /// <summary>
    /// year, month and day are separate lower-case keys, kept apart from runningDays and dateTime.
    /// </summary>
    public const string year = "year";
    public const string month = "month";
    public const string day = "day";

    public const string runningDays = "runningDays";

    public const string DailyButton = "DailyButton";
    public const string DailyAds = "DailyAds";
    public const string DayImage = "DayImage";
    /// <summary>
    /// DayText and dayText differ only in the case of the first letter.
    /// </summary>
    public const string DayText = "DayText";
    public const string dayText = "dayText";
    public const string IsNewPlay = "IsNewPlay";

    public const string OK = "OK";
    public const string isFull = "isFull";

    public const string HintAnimation = "HintAnimation";
    /// <summary>
    /// "RC" is upper case, unlike the lower-case "rc" of every other group, so an ordinal match
    /// treats it as a different string.
    /// </summary>
    public const string HintAniRc = "RC";
    /// <summary>
    /// The text "&lt;None&gt;" includes angle brackets.
    /// </summary>
    public const string HintNone = "<None>";
    public const string LightAni = "LightAnimation";
    public const string LightAniBZ = "BZ";
    public const string Show = "Show";
    public const string Close = "Close";

    public const string isNotification = "isNotification";
    /// <summary>
    /// EASTER and CLASSIC are upper case. easter and Easter further down hold the same word in
    /// lower case and in title case.
    /// </summary>
    public const string EASTER = "EASTER";
    public const string CLASSIC = "CLASSIC";
    /// <summary>
    /// The value has a space and a lower-case s.
    /// </summary>
    public const string Comingsoon = "Coming soon";
    public const string ThemesSquare = "ThemesSquare";
    public const string ThemesImage = "ThemesImage";
    public const string ThemesHeadBg = "ThemesHeadBg";
    public const string ThemesBgButton = "ThemesBgButton";
    public const string ThemesCsButton = "ThemesCsButton";
    public const string ThemesTitleText = "ThemesTitleText";
    public const string ThemesState = "ThemesState";
    public const string ThemeClearButton = "ThemeClearButton";
    public const string ShareButton = "ShareButton";
    public const string ThemeClearText = "ThemeClearText";


    public const string flowerImage = "flowerImage";
    public const string Logo = "Logo";
    public const string original = "original";
    public const string easter = "easter";
    /// <summary>
    /// easter and Easter differ only in case.
    /// </summary>
    public const string Easter = "Easter";


    public const string LoadCanvas = "LoadCanvas";
    public const string Loading = "Loading";
    /// <summary>
    /// dateTime is a separate key from the year, month and day keys above.
    /// </summary>
    public const string dateTime = "dateTime";
    public const string Count = "Count";
    public const string CoinText1 = "CoinText1";
    public const string AdsImage = "AdsImage";


    public const string statusDisposablePurchased = "statusDisposablePurchased";
    public const string fiveLevelStartTime = "fiveLevelStartTime";
    public const string fiveLevelTimeStamp = "fiveLevelTimeStamp";
    /// <summary>
    /// The value has no l after "Coin", although the field name does, so code that matches on the
    /// value must use the value's spelling.
    /// </summary>
    public const string tripleCoinlRewardStartTime = "tripleCoinRewardStartTime";
    public const string runningFiveLevels = "runningFiveLevels";

    public const string CountDown = "CountDown";
    public const string Time = "Time";
    public const string Stars = "Stars";
    public const string Gift = "Gift";
    public const string TripleGoldImage = "TripleGoldImage";

    /// <summary>
    /// The key text carries a "Game_" prefix that the field name lacks.
    /// </summary>
    public const string VersionIssueCheck = "Game_VersionIssueCheck";
    /// <summary>
    /// The two indices are 0 and 1, so they can address the first two slots of any list they are
    /// used with.
    /// </summary>
    public const int VersionIssue_origIndex = 0;
    public const int VersionIssue_CheckIndex = 1;
}
