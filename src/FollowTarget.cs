/*
 * Keeps this object at a fixed offset from a target every frame; the offset is captured when the
 * target is set.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{
    private Transform m_transform = null;

    private Transform target = null;

    private Vector3 offsetPos = Vector3.zero;

    void Awake()
    {
        m_transform = this.transform;
    }

    void Update()
    {
        if (target != null)
        {
            m_transform.position = target.position + offsetPos;
        }
    }

    public void SetTarget(Transform target)
    {
        if (target == null)
            return;
        this.target = target;
        // The offset is the current separation plus -0.2 on z, e.g. object at (1,0,0) and target
        // at the origin gives (1,0,-0.2).
        offsetPos = m_transform.position - target.position + new Vector3(0, 0, -0.2f);
    }
}
