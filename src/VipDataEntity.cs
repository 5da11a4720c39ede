using System;

/// <summary>
/// Subscription state stored with JsonUtility; the times are DateUtil stamps in milliseconds.
/// </summary>
[Serializable]
public class VipDataEntity
{
    public bool valid;
    public bool autoRenewing;
    public bool hasBuy;
    public long subTime;
    public long rewardTime;
}
