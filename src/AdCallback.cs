/// <summary>
/// How an ad reports back: interstitial closed, video watched to the end, or video cut short.
/// </summary>
public interface AdCallback
{
    void OnInterstitalClose();
    void OnReward();
    void OnFailToReward();
}
