/// <summary>
/// Saved picture-word state: refresh timestamp, remaining plays and guide completion.
/// </summary>
public class LinkPictureWordDataEntity
{
    public string lastRefreshDate;
    public int nowCount;
    public bool finishGuid;
}
