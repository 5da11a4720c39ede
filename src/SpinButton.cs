/*
 * While enabled, a coroutine swings the key graphic between +10 and -10 degrees at random speeds
 * and now and then starts a shine sweep. The sweep gives every child Image its own copy of the
 * shine material and tweens its shader values. Re-enabling restarts the swing and clears the shine
 * materials.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SpinButton : MonoBehaviour
{
    [SerializeField] private RectTransform _key;
    [SerializeField] private Material Material_Shine;

   
    
    private void OnEnable()
    {
        StopCoroutine("keyRotate");
        StartCoroutine("keyRotate");
        ResetButtonShine();
    }

    private IEnumerator keyRotate()
    {
       
        _key.DOKill();
        while (true)
        {
            
            _key.DORotate(new Vector3(0, 0, 10), Random.Range(0.8f, 1.5f))
                .SetEase(Ease.InOutSine);

            
            // The wait (1.5–2.5 s) is never shorter than the rotation (0.8–1.5 s), so each swing
            // finishes before the next one starts.
            yield return new WaitForSeconds(Random.Range(1.5f,2.5f));
            _key.DORotate(new Vector3(0, 0, -10), Random.Range(0.8f, 1.5f))
                .SetEase(Ease.InOutSine);
            yield return new WaitForSeconds(Random.Range(1.5f,2.5f));

            // The integer range is 0–99, so 20 of 100 values pass: a 20% shine chance per full
            // back-and-forth.
            if (Random.Range(0, 100) < 20)
            {
                Button_Shine();
            }
        }
    }



    
    
    public void Button_Shine()
    {
        if (!gameObject.activeInHierarchy)
            return;
        var allBttImages = GetComponentsInChildren<Image>();
        for (int i = 0, imax =allBttImages.Length; i < imax; i++)
        {
            Material material = Instantiate(Material_Shine);
            allBttImages[i].material = material;
            material.SetFloat("_ProcessValue", 2);
            material.SetFloat("_OverLight",  0);

            
            // _ProcessValue runs from 2 to -0.5 over 3 s; the _OverLight pulse starts at 0.5 s,
            // peaks at 1.5 s and is back at 0 by 2.5 s, before this tween ends.
            material.DOFloat(-0.5f , "_ProcessValue", 3).OnComplete(() =>
            {
                material.SetFloat("_OverLight",  0);
            });
            this.delayCall(() =>
            {
                material.DOFloat(1, "_OverLight",1).OnComplete(() =>
                {
                    material.DOFloat(0, "_OverLight", 1);
                });
            }, 0.5f);
            
        }
    }

    private void ResetButtonShine()
    {
        var allBttImages = GetComponentsInChildren<Image>();
        for (int i = 0, max = allBttImages.Length; i < max; i++)
        {
            // A null material makes the Image use Unity's default UI material again.
            allBttImages[i].material = null;
        }
    }
}
