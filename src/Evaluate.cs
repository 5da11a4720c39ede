/*
 * Plays a rating effect once on Start: a combo equal to Evaluate_A picks Spine animation "1" to
 * "3" and Evaluate_A_Gold coins, and any other value picks "4" to "6" and Evaluate_B_Gold. Coins
 * fly from this object's position after 0.5 s, and the object destroys itself when the animation
 * completes.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class Evaluate : MonoBehaviour {

    [SerializeField]
    private SkeletonAnimation m_anim;

	// Use this for initialization
	void Start () {

        if (WordsManager.Instance.SolveCombo == SDKInfo.Inst.Evaluate_A)
        {
            Common_Expand.delayCall(this, () => {
                CreateGameLevel.Instance.CreateFlyCoins(false, CommonUIManager.Instance.transform, transform.position, null, SDKInfo.Inst.Evaluate_A_Gold, 101, false);
            }, 0.5f);

            // Range(0, 3) excludes 3, so adding 1 gives "1" to "3".
            m_anim.state.SetAnimation(0, (Random.Range(0, 3) + 1).ToString(), false).Complete += delegate (TrackEntry t) {
                GameObject.Destroy(gameObject);
            };
        }
        else
        {
            Common_Expand.delayCall(this, () => {
                CreateGameLevel.Instance.CreateFlyCoins(false, CommonUIManager.Instance.transform, transform.position, null, SDKInfo.Inst.Evaluate_B_Gold, 101, false);
            }, 0.5f);

            m_anim.state.SetAnimation(0, (Random.Range(3, 6) + 1).ToString(), false).Complete += delegate (TrackEntry t) {
                GameObject.Destroy(gameObject);
            };
        }
    }
}
