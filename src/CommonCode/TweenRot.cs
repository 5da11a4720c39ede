/*
 * Rotates local Euler angles from _from to _to along the base tween's progress, either as an
 * offset from the angles read in Start or as absolute angles.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CommonCode {
    public class TweenRot : Tween {
        [SerializeField]
        private Vector3 _from;
        [SerializeField]
        private Vector3 _to;
        /// <summary>
        /// True adds the result to the local Euler angles captured in Start; false sets the angles
        /// directly.
        /// </summary>
        [SerializeField]
        private bool _isRelative = true;

        private Vector3 _dis;
        private Transform _trans;
        private Vector3 _oriRot;

        protected override void onAwake() {
            _trans = transform;
        }

        private void Start() {
            _dis = _to - _from;
            // The start angles come from localEulerAngles, the angles Unity reports, not from
            // values set earlier in code.
            _oriRot = _trans.localEulerAngles;

            if (_preUpdate) {
                onUpdate();
            }
        }

        protected override void onUpdate() {
            if (_isRelative) {
                // Angles are blended one component at a time. For example, start z 10, _from 0,
                // _to 90 and curve 0.5 give z 55.
                var resRot = _oriRot + _from + _dis * curvePercent;
                _trans.localEulerAngles = resRot;
            }
            else {
                var resRot = _from + _dis * curvePercent;
                _trans.localEulerAngles = resRot;
            }
        }

        /// <summary>
        /// If the target is not a TweenRot, nothing is copied, base settings included.
        /// </summary>
        public override void copyTo(Tween rawTarget) {
            var rt = rawTarget as TweenRot;
            if (rt == null) {
                return;
            }

            base.copyTo(rawTarget);

            rt._from = _from;
            rt._to = _to;
            rt._isRelative = _isRelative;
        }
    }
}
