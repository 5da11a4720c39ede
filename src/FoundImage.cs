/*
 * Switches the found-words badge between two states each time RefreshFound is called. Its four
 * child objects are looked up on the first call and cached. When ExtraWordDao.IsFull, the badge
 * shows the coin reward as "+N" from ExtraWords.calcExtraCoin; otherwise it shows found over
 * required, such as 3/10 for ExtraWordCount 3 and GetNowExCount 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoundImage : MonoBehaviour
{
    private GameObject FoundText;
    private GameObject ResultText;
    private GameObject CoinImage;
    private GameObject CoinText;

    public void RefreshFound()
    {
        if (FoundText == null)
        {
            FoundText = transform.Find("FoundText").gameObject;
        }
        if (ResultText == null)
        {
            ResultText = transform.Find("ResultText").gameObject;
        }
        if (CoinImage == null)
        {
            CoinImage = transform.Find("CoinImage").gameObject;
        }
        if (CoinText == null)
        {
            CoinText = transform.Find("CoinText").gameObject;
        }
        if (ExtraWordDao.IsFull())
        {
            FoundText.SetActive(false);
            ResultText.SetActive(false);
            CoinImage.SetActive(true);
            CoinText.SetActive(true);
            CoinText.GetComponent<Text>().text = "+" + ExtraWords.Instance.calcExtraCoin(MonoSingleton<GameData>.Instance.ExtraWord.RewardCount);
        }
        else
        {
            FoundText.SetActive(true);
            ResultText.SetActive(true);
            CoinImage.SetActive(false);
            CoinText.SetActive(false);
            ResultText.GetComponent<Text>().text = string.Empty;
            var nowExCount = MonoSingleton<GameData>.Instance.ExtraWord.ExtraWordCount;
            var exCount = ExtraWordDao.GetNowExCount();
            ResultText.GetComponent<Text>().text = string.Format("{0}/{1}", nowExCount, exCount);
        }
    }
}
