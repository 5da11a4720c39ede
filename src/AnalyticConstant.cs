/// <summary>
/// Event names and parameter keys sent through SDKBridge.Analytic.
/// </summary>
public static class AnalyticConstant
{
    /// <summary>
    /// Click events. Each constant's value is its own name in lower case, including
    /// CLICK_EXTRA_WORD_DOUBE, so a new constant should follow the same pattern to keep names and
    /// values in step.
    /// </summary>
    public const string CLICK_EXTRA_WORD = "click_extra_word";
    public const string CLICK_EXTRA_WORD_CLAIM = "click_extra_word_claim";
    public const string CLICK_EXTRA_WORD_DOUBE = "click_extra_word_doube";
    public const string CLICK_HINT = "click_hint";
    public const string CLICK_LUCK_SPIN = "click_luck_spin";
    public const string CLICK_LUCK_SPIN_ONE_MORE = "click_luck_spin_one_more";
    public const string CLICK_SHUFFLE = "click_shuffle";
    public const string CLICK_STORE = "click_store";
    public const string CLICK_SWITCH_EXTRA_GAME = "click_switch_extra_game";

    /// <summary>
    /// Interstitial events, grouped by the INTERSTITIAL_ prefix and then sorted by name, like every
    /// other group here.
    /// </summary>
    public const string INTERSTITIAL_LEVEL_HINT = "interstitial_level_hint";
    public const string INTERSTITIAL_LEVEL_PASS = "interstitial_level_pass";
    public const string INTERSTITIAL_LEVEL_SHUFFLE = "interstitial_level_shuffle";
    public const string INTERSTITIAL_LUCK_SPIN = "interstitial_luck_spin";
    public const string INTERSTITIAL_SMALL_GAME_LEVEL_PASS = "interstitial_small_game_level_pass";

    // Parameter keys; the chapter number is appended to KEY_CHAPTER.
    public const string KEY_CHAPTER = "chapter_";
    /// <summary>
    /// KEY_COIN is used as is, unlike KEY_CHAPTER, which only works as a prefix.
    /// </summary>
    public const string KEY_COIN = "coin";

    /// <summary>
    /// Reward events, grouped by the REWARD_ prefix. The _DOUBLE, _DOUBLECOIN and _GET_FIFTY
    /// endings are part of each event name and must be sent exactly as written.
    /// </summary>
    public const string REWARD_DAILY_REWARD_DOUBLE = "reward_daily_reward_double";
    public const string REWARD_DICTIONARY_DOUBLE = "reward_dictionary_double";
    public const string REWARD_DOUBLE_COIN_DOUBLE = "reward_double_coin_double";
    public const string REWARD_EXTRA_WORD = "reward_extra_word";
    public const string REWARD_LEVEL_PASS_DOUBLECOIN = "reward_level_pass_doublecoin";
    public const string REWARD_LEVEL_PASS_GET_FIFTY = "reward_level_pass_get_fifty";
    public const string REWARD_LUCK_SPIN_DOUBLE = "reward_luck_spin_double";
    public const string REWARD_LUCK_SPIN_ONE_MORE = "reward_luck_spin_one_more";
    public const string REWARD_STORE_GET_FIFTY = "reward_store_get_fifty";

    /// <summary>
    /// View events, grouped by the VIEW_ prefix. The three extra-game views share the
    /// VIEW_EXTRA_GAME_ stem.
    /// </summary>
    public const string VIEW_EXTRA_GAME_FIND_WORD = "view_extra_game_find_word";
    public const string VIEW_EXTRA_GAME_LINK_IMAGE = "view_extra_game_link_image";
    public const string VIEW_EXTRA_GAME_MATCH_WORD = "view_extra_game_match_word";
    public const string VIEW_LAUNCH = "view_launch";
    public const string VIEW_LEVEL_CHAPTER = "view_level_chapter";
}
