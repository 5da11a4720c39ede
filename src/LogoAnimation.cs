/*
 * Instantiates the logo prefab under this object and plays its Spine animation "cr" once, followed
 * by "xh" on loop.
 */
using UnityEngine;

public class LogoAnimation : MonoBehaviour
{

    private GameObject logoAnimation;

    void Start()
    {
        GameObject logoAnimationPrefab = (GameObject)ResourceManager.LoadObject("Prefab", "LogoAnimation");
        logoAnimation = Instantiate(logoAnimationPrefab);
        logoAnimation.transform.SetParent(transform);
        // SetParent keeps world values, so the local scale and position are reset to sit exactly
        // on the parent.
        logoAnimation.transform.localScale = Vector3.one;
        logoAnimation.transform.localPosition = Vector3.zero;

        Spine.Unity.SkeletonAnimation sa = logoAnimation.GetComponent<Spine.Unity.SkeletonAnimation>();
        sa.AnimationState.SetAnimation(0, "cr", false);
        sa.AnimationState.AddAnimation(0, "xh", true, 0f);
    }

    void Update()
    {

    }
}
