/*
 * Gives every active Graphic on this object and its children one color, blended from _from to _to
 * along the base tween's progress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CommonCode {
    public class TweenColor_uGui : Tween {
        [SerializeField]
        private Color _from = new Color(1,1,1,1);

        [SerializeField]
        private Color _to = new Color(1, 1, 1, 1);

        private Color _dis;

        private Graphic[] _compList;

        /// <summary>
        /// Both setters recompute _dis, so changing a color while running takes effect on the next
        /// onUpdate.
        /// </summary>
        public Color rwFrom {
            get { return _from; }
            set { _from = value; _dis = _to - _from; }
        }

        public Color rwTo {
            get { return _to; }
            set { _to = value; _dis = _to - _from; }
        }

        protected override void onAwake() {
            _compList = GetComponentsInChildren<Graphic>();
            // With no Graphic to color, the component turns itself off, so Update never runs.
            if (_compList.Length == 0) {
                enabled = false;
            }
        }

        private void Start() {
            _dis = _to - _from;

            if (_preUpdate) {
                onUpdate();
            }
        }

        protected override void onUpdate() {
            // Adds the channels one by one, alpha included. For example, white to black (alpha 1
            // both) at curve 0.5 gives (0.5, 0.5, 0.5, 1).
            var resColor = _from + _dis * curvePercent;

            for (int i = 0; i < _compList.Length; i++) {
                _compList[i].color = resColor;
            }
        }
    }
}
