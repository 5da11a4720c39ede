/// <summary>
/// Bonus-word progress, kept in the prefs ExtraWordsTotalCount, ExtraWordCount and RewardCount.
/// </summary>
public class ExtraWord
{
    public int ExtraWordTotalCount;
    public int ExtraWordCount;
    public int RewardCount;
}
