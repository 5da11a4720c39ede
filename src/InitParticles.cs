/*
 * At Start, copies one serialized sorting order to the ParticleSystemRenderers found by
 * GetComponentsInChildren on this object and its active children, so they draw at that order
 * within their sorting layer.
 */
using UnityEngine;

public class InitParticles : MonoBehaviour
{
    [SerializeField]
    private int OrderInLayer = new int();

    // Use this for initialization
    void Start()
    {
        var renderers = GetComponentsInChildren<ParticleSystemRenderer>();

        for (int i = 0, len = renderers.Length; i < len; ++i)
        {
            renderers[i].sortingOrder = OrderInLayer;
        }
    }
}
