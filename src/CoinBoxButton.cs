/*
 * The coin box of the shared top bar: shows the gold and follows every change of it, is the
 * target of flying coins, opens the coin shop when clicked, and can be lifted above a popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinBoxButton : MonoBehaviour
{
    public Text coinText;

    private Canvas _frontCanvas;

    void OnEnable()
    {
        GameData.onGoldChange += OnGoldChange;
        Refresh();
    }

    void OnDisable()
    {
        GameData.onGoldChange -= OnGoldChange;
    }

    private void OnGoldChange(int value)
    {
        Refresh();
    }

    private void Refresh()
    {
        coinText.text = GameData.Instance.GetGoldValue().ToString();
    }

    public Vector3 GetCoinBoxButtonPosition()
    {
        return transform.position;
    }

    public void ShowToFrontOrder(int order)
    {
        if (_frontCanvas == null)
        {
            _frontCanvas = GetComponent<Canvas>();
            if (_frontCanvas == null)
            {
                _frontCanvas = gameObject.AddComponent<Canvas>();
            }
        }
        _frontCanvas.overrideSorting = true;
        _frontCanvas.sortingOrder = order;
    }

    public void CancelShowToFront()
    {
        if (_frontCanvas != null)
        {
            _frontCanvas.overrideSorting = false;
        }
    }

    public void OnButtonClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        CoinShop.Instance.Show(true);
        this.delayCall(() => { Aux_BtnAni.grpIn("CoinButton", null); }, 0.01f);
    }
}
