/*
 * Handles the dictionary gift icon. Start plays a looping finger hint only for the first gift, and
 * only when the time lock is clear. OnClick opens the gold reward prefab, clears the first-gift
 * flag and shrinks the icon away.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class Dic_GiftOpen : MonoBehaviour
{
    [SerializeField]
    private GameObject Prefab_openGift;

    [SerializeField]
    private SkeletonAnimation _finger;


	// Use this for initialization
	void Start ()
    {
        if(GameData.Dic_IsFirstGift == false || Common_Expand.isTimeLock("Dic_IsFirstGift", 0.5f))
        {
            _finger.gameObject.SetActive(false);
        }
        else
        {
            _finger.state.AddAnimation(0, "dj", true, 0);
        }
	}
	public void OnClick()
    {
        _finger.state.SetAnimation(0, "tc", false);
        // Spawned at the origin; the icon destroys itself once its 0.5 s shrink has finished.
        GameObject go = GameObject.Instantiate(Prefab_openGift, Vector2.zero,Quaternion.identity);
        SpineRewardManager spm = go.GetComponent<SpineRewardManager>();
        spm.initReward(SpinReward.Gold_Dic, true);

        if (GameData.Dic_IsFirstGift) GameData.Dic_IsFirstGift = false;

        transform.DOScale(0, 0.5f).OnComplete(delegate ()
        {
            Destroy(gameObject);
        });
    }
}
