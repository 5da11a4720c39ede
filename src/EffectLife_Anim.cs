/*
 * Returns this effect object to the shared pool when any animation track on its Spine skeleton
 * completes.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class EffectLife_Anim : MonoBehaviour
{
    SkeletonAnimation _anim;

    void Start()
    {
        _anim = GetComponent<SkeletonAnimation>();
        _anim.state.Complete += State_Complete;
    }

    void State_Complete(TrackEntry trackEntry)
    {
        PoolMaster.GetInstance().DespawnItem(transform);
    }
}
