/// <summary>
/// Whether reward-doubling videos are offered: Default decides by the game's own rules.
/// </summary>
public enum DoubleAdsState
{
    Default = 0,
    Open,
    Close,
    READDY
}
