/// <summary>
/// Saved ping-word state: refresh stamp, remaining plays and guide-done flag.
/// </summary>
public class PingWordDataEntity
{
    public string lastRefreshDate;
    public int nowCount;
    public bool finishGuid;
}
