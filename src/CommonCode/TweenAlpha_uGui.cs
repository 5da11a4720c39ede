/*
 * Fades the alpha of the CanvasGroup on the same object from _from to _to along the base tween's
 * progress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CommonCode {
    /// <summary>
    /// onAwake reads the CanvasGroup with GetComponent, so it must be on this object.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class TweenAlpha_uGui : Tween {
        [SerializeField]
        private float _from = 1.0f;

        [SerializeField]
        private float _to = 1.0f;

        private float _dis;

        private CanvasGroup _canvas;

        protected override void onAwake() {
            _canvas = GetComponent<CanvasGroup>();
        }

        private void Start() {
            // _dis is set in Start, so onUpdate calls before Start still see 0 and apply _from.
            _dis = _to - _from;

            if (_preUpdate) {
                onUpdate();
            }
        }

        protected override void onUpdate() {
            // For example, _from 0, _to 1 and curve value 0.25 give alpha 0.25.
            var resAlpha = _from + _dis * curvePercent;
            _canvas.alpha = resAlpha;
        }
    }
}
