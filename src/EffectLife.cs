/*
 * Every time the object is enabled, it schedules a callback through Common_Expand.delayCall with
 * LifeTime, and that callback hands the object's transform to PoolMaster's DespawnItem.
 */
using UnityEngine;

public class EffectLife : MonoBehaviour
{
    [SerializeField] float LifeTime = 1f;
    void OnEnable()
    {
        Common_Expand.delayCall(this, () =>
        {
            PoolMaster.GetInstance().DespawnItem(transform);
        }, LifeTime);
    }
}
