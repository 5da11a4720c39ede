/*
 * Scales the transform from _from to _to along the base tween's progress. In relative mode each
 * axis multiplies the scale captured at Start; otherwise the blended vector is the local scale
 * itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CommonCode {
    public class TweenScale : Tween {
        [SerializeField]
        private Vector3 _from = new Vector3(1,1,1);
        [SerializeField]
        private Vector3 _to = new Vector3(1, 1, 1);
        /// <summary>
        /// True treats _from and _to as factors on the scale captured in Start; false treats them
        /// as absolute local scales.
        /// </summary>
        [SerializeField]
        private bool _isRelative = true;

        private Vector3 _dis;
        private Transform _trans;
        private Vector3 _oriScale;

        protected override void onAwake() {
            _trans = transform;
        }

        private void Start() {
            _dis = _to - _from;
            _oriScale = _trans.localScale;

            if (_preUpdate) {
                onUpdate();
            }
        }

        protected override void onUpdate() {
            // Each axis is multiplied by its own blended factor. For example, start scale (2,2,1),
            // _from (1,1,1), _to (2,2,1) and curve 0.5 give (3,3,1).
            if (_isRelative) {
                var resScale = _oriScale;
                resScale.x *= _from.x + _dis.x * curvePercent;
                resScale.y *= _from.y + _dis.y * curvePercent;
                resScale.z *= _from.z + _dis.z * curvePercent;
                _trans.localScale = resScale;
            }
            else {
                var resScale = _from + _dis * curvePercent;
                _trans.localScale = resScale;
            }
        }

        /// <summary>
        /// Returns without copying anything if the target is not a TweenScale.
        /// </summary>
        public override void copyTo(Tween rawTarget) {
            var rt = rawTarget as TweenScale;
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
