/*
 * Turns the piggy bank's halo and two star particle objects on or off to match the
 * PiggyBankManager singleton's status. It refreshes when the manager raises BalanceChange and
 * again each time this object is enabled.
 */
using UnityEngine;

public class PigEffect : MonoBehaviour
{
    public ParticleSystem star;
    public ParticleSystem star2;
    public ParticleSystem halo;

    /// <summary>
    /// It subscribes in Awake, not in OnEnable, so balance changes still reach it while it is
    /// disabled. OnDestroy removes the handler.
    /// </summary>
    void Awake()
    {
        MonoSingleton<PiggyBankManager>.Instance.BalanceChange += OnBalanceChange;
    }

    /// <summary>
    /// Refreshes on enable so the effects show the current status.
    /// </summary>
    void OnEnable()
    {
        OnBalanceChange();
    }

    /// <summary>
    /// Partial turns all three off, Full shows only the halo, and Overflow shows all three. Any
    /// other status value leaves the objects as they are.
    /// </summary>
    void OnBalanceChange()
    {
        switch (MonoSingleton<PiggyBankManager>.Instance.status())
        {
            case PiggyBankManager.Status.Partial:
                halo.gameObject.SetActive(false);
                star.gameObject.SetActive(false);
                star2.gameObject.SetActive(false);
                break;
            case PiggyBankManager.Status.Full:
                halo.gameObject.SetActive(true);
                star2.gameObject.SetActive(false);
                star.gameObject.SetActive(false);
                break;
            case PiggyBankManager.Status.Overflow:
                halo.gameObject.SetActive(true);
                star.gameObject.SetActive(true);
                star2.gameObject.SetActive(true);
                break;
        }
    }

    void OnDestroy()
    {
        MonoSingleton<PiggyBankManager>.Instance.BalanceChange -= OnBalanceChange;
    }
}
