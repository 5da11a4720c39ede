/*
 * Breaking the piggy bank: shows the saved gold and the price; a bank that is at least full can be
 * bought through SDKBridge, and its gold is paid only when the purchase callback comes back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PiggyPurchaseUI : MonoBehaviour
{
    private static PiggyPurchaseUI _instance;

    /// <summary>
    /// Uses the same lookup as the activation panel: an existing scene copy, or a new inactive
    /// instance of the prefab.
    /// </summary>
    public static PiggyPurchaseUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PiggyPurchaseUI>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<PiggyPurchaseUI>("Prefab/Canvas", "PiggyBankCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    public Text balanceText;
    public Text priceText;
    public Button buyButton;

    private Action _onClose;
    private GameObject _scaler;

    public GameObject Scaler
    {
        get
        {
            if (_scaler == null)
            {
                _scaler = transform.Find("Scaler").gameObject;
            }
            return _scaler;
        }
    }

    void Awake()
    {
        // Only the first instance to wake becomes the cached one.
        if (_instance == null)
        {
            _instance = this;
        }
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    public void Show(Action onClose)
    {
        _onClose = onClose;
        // The texts are filled before the slide-in, so the panel opens with the current balance
        // and buy state.
        Refresh();
        UIMovement.GetInstance().UI_MyMoveIn(Scaler);
    }

    private void Refresh()
    {
        var manager = MonoSingleton<PiggyBankManager>.Instance;
        // The balance is shown against the overflow cap, for example "75/100".
        balanceText.text = manager.balance + "/" + manager.PiggyBankConfig.overFlowAmount;
        priceText.text = "$" + manager.PiggyBankConfig.Price;
        // Turning off the Button component stops a Partial bank from being bought by click.
        buyButton.enabled = manager.status() != PiggyBankManager.Status.Partial;
    }

    public void OnBuyClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        var manager = MonoSingleton<PiggyBankManager>.Instance;
        // The status is checked again at click time, so a Partial bank starts no purchase.
        if (manager.status() == PiggyBankManager.Status.Partial)
        {
            return;
        }
        // No gold is paid here. Payment happens in OnFinishBuy, and only if the SDK calls it back.
        SDKBridge.GetInstance().BuyByProductId(manager.PiggyBankConfig.skuId, OnFinishBuy);
    }

    /// <summary>
    /// The product id is not used. The whole balance is paid, which can be anything from fullAmount
    /// up to overFlowAmount.
    /// </summary>
    private void OnFinishBuy(string pId)
    {
        var manager = MonoSingleton<PiggyBankManager>.Instance;
        GameData.isRMBPlayer = true;
        // Gold is added before SetBalance(0), because it reads the balance that SetBalance would
        // zero. SetBalance also saves the reset and updates the bar icon.
        GameData.Instance.AddGold(manager.balance);
        manager.SetBalance(0);
        MonoSingleton<LevelSounds>.Instance.PlayAudio("gold_got");
        // Refresh runs before Close, so the panel slides out showing a zero balance and a disabled
        // buy button.
        Refresh();
        Close();
    }

    public void OnCloseClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        Close();
    }

    private void Close()
    {
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
        // The callback is cleared before the delay, so a second close during the slide cannot run
        // it again. It runs 0.3 seconds after the slide starts.
        Action onClose = _onClose;
        _onClose = null;
        Function.delayCall(() =>
        {
            if (onClose != null)
            {
                onClose();
            }
        }, 0.3f);
    }
}
