using UnityEngine;

public class InitParticles : MonoBehaviour
{
    [SerializeField]
    private int OrderInLayer = new int();

    // Use this for initialization
    void Start()
    {
        var PSR = GetComponentsInChildren<ParticleSystemRenderer>();

        for (int i = 0, len = PSR.Length; i < len; ++i)
        {
            PSR[i].sortingOrder = OrderInLayer;
        }
    }
}
