/*
 * The coin box of the shared top bar: shows the gold and follows every change of it, is the
 * target of flying coins, opens the coin shop when clicked, and can be lifted above a popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinBoxButton : MonoBehaviour
{
    public Text coinText;

    void OnEnable()
    {
        GameData.onGoldChange += Refresh;
        Refresh(0);
    }

    void OnDisable()
    {
        GameData.onGoldChange -= Refresh;
    }

    private void Refresh(int added)
    {
        coinText.text = GameData.Instance.GetGoldValue().ToString();
    }

    public Vector3 GetCoinBoxButtonPosition()
    {
        return transform.position;
    }

    public void ShowToFrontOrder(int order)
    {
        Canvas canvas = gameObject.GetComponentOrAdd<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingOrder = order;
    }

    public void CancelShowToFront()
    {
        Canvas canvas = GetComponent<Canvas>();
        if (canvas != null)
        {
            canvas.overrideSorting = false;
        }
    }

    public void OnButtonClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        CoinShop.Instance.Show(true);
        this.delayCall(() => { Aux_BtnAni.grpIn("CoinButton", null); }, 0.01f);
    }
}
