/*
 * Static DOTween shortcuts that fade or recolour a UI or sprite object, and for the UI fade run a
 * callback when it ends. Every helper returns silently on a null target without starting a tween.
 */
using UnityEngine;
using DG.Tweening;


public class MyDotweenAdd : MonoBehaviour {
    
    //淡入淡出动画
    public static void FadeTo (GameObject target, float EndValue, float duration, Ease easeType = Ease.Linear, System.Action endFun = null) {
        // Tweens the alpha of a CanvasGroup taken from GetComponentOrAdd, so the whole UI subtree
        // fades together; endFun runs from OnComplete.
        if (target == null) {
            return;
        }
        var cg = target.GetComponentOrAdd<CanvasGroup>();
        cg.DOFade(EndValue, duration).SetEase(easeType).OnComplete(() => {
            if (endFun != null) {
                endFun();
            }
        });
    }

    public static void FadeFrom(GameObject target,float StartValue, float duration, Ease easeType = Ease.Linear) {
		if (target == null) {
			return;
		}
		var cg = target.GetComponentOrAdd<CanvasGroup>();
		// From() makes StartValue the starting alpha and the current alpha the end. With alpha 1,
		// FadeFrom(target, 0, 0.5f) fades in from 0 to 1 over half a second.
		cg.DOFade(StartValue, duration).SetEase(easeType).From();
	}

    public static void FadeSpriteTo (GameObject target, float EndValue, float duration, Ease easeType = Ease.Linear) {
        if (target == null) {
            return ;
        }
        // Tweens each SpriteRenderer on the target and its children separately, with no
        // CanvasGroup.
        var renderers = target.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0, max = renderers.Length; i < max; i++) {
            renderers[i].DOFade(EndValue, duration).SetEase(easeType);
        }
    }

    public static void FadeSpriteFrom(GameObject target, float StartValue, float duration, Ease easeType = Ease.Linear) {
        if (target == null) {
            return ;
        }
        var renderers = target.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0, max = renderers.Length; i < max; i++) {
            // Because of From(), StartValue is the starting alpha here, not the end.
            renderers[i].DOFade(StartValue, duration).SetEase(easeType).From();
        }
    }

    public static void DoColor(GameObject target, Color EndValue, float duration, bool isFrom, Ease easeType = Ease.Linear) {
        if (target == null) {
            return;
        }
        var images = target.GetComponentsInChildren<UnityEngine.UI.Image>();
        for (int i = 0, max = images.Length; i < max; i++) {
            // isFrom picks the direction: true animates from EndValue to each Image's current
            // colour, and false from the current colour to EndValue.
            if (isFrom) {
                images[i].DOColor(EndValue, duration).SetEase(easeType).From();
            }
            else {
                images[i].DOColor(EndValue, duration).SetEase(easeType);
            }
        }
    }


}
