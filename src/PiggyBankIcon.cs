/*
 * The piggy bank of the top bar: its pig shows the bank's status, shakes or collects as coins land;
 * a click opens the purchase that breaks the bank.
 */
using DG.Tweening;
using UnityEngine;

public class PiggyBankIcon : ABaseBttController
{
    public PigBank pig;
    public float collectTime = 1f;

    void OnEnable()
    {
        MonoSingleton<PiggyBankManager>.Instance.BalanceChange += Refresh;
        // On the next frame, once the pig below has woken.
        this.delayCall(Refresh, 1);
    }

    void OnDisable()
    {
        MonoSingleton<PiggyBankManager>.Instance.BalanceChange -= Refresh;
    }

    private void Refresh()
    {
        switch (MonoSingleton<PiggyBankManager>.Instance.status())
        {
            case PiggyBankManager.Status.Partial:
                pig.@partial();
                break;
            case PiggyBankManager.Status.Full:
                pig.full();
                break;
            case PiggyBankManager.Status.Overflow:
                pig.overflow();
                break;
        }
    }

    public void shake()
    {
        pig.transform.DOKill();
        pig.transform.localRotation = Quaternion.identity;
        pig.transform.DOPunchRotation(new Vector3(0, 0, 10f), 0.3f, 3);
    }

    // balance is from before the coins came: a bank already overflowing only shakes.
    public void collect(int balance)
    {
        if (balance >= MonoSingleton<PiggyBankManager>.Instance.PiggyBankConfig.overFlowAmount)
        {
            shake();
            return;
        }
        pig.collect();
        this.delayCall(() =>
        {
            pig.collecting = false;
            Refresh();
        }, collectTime);
    }

    public void OnButtonClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        PiggyPurchaseUI.Instance.Show(null);
    }
}
