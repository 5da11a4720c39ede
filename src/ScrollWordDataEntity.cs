/// <summary>
/// Saved scroll-word state: refresh stamp, plays left and guide flag.
/// </summary>
public class ScrollWordDataEntity
{
    public string lastRefreshDate;
    public int nowCount;
    public bool finishGuid;
}
