/*
 * Moves the local position from _from to _to along the base tween's progress. The move is either
 * an offset from the position at Start or an absolute position.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CommonCode {
    public class TweenPos : Tween {
        [SerializeField]
        private Vector3 _from;
        [SerializeField]
        private Vector3 _to;
        /// <summary>
        /// True adds the result to the local position captured in Start; false uses _from and _to
        /// as local positions directly.
        /// </summary>
        [SerializeField]
        private bool _isRelative = true;

        private Vector3 _dis;
        private Transform _trans;
        private Vector3 _oriPos;

        protected override void onAwake() {
            _trans = transform;
        }

        private void Start() {
            _dis = _to - _from;
            // Captured in Start, after any position change made in Awake, and never refreshed by
            // replay.
            _oriPos = _trans.localPosition;

            if (_preUpdate) {
                onUpdate();
            }
        }

        protected override void onUpdate() {
            if (_isRelative) {
                // For example, start position (5,0,0), _from (0,0,0), _to (0,2,0) and curve 0.5
                // give (5,1,0).
                var resPos = _oriPos + _from + _dis * curvePercent;
                _trans.localPosition = resPos;
            }
            else {
                var resPos = _from + _dis * curvePercent;
                _trans.localPosition = resPos;
            }
        }

        /// <summary>
        /// If the target is not a TweenPos, nothing is copied, not even the base settings.
        /// </summary>
        public override void copyTo(Tween rawTarget) {
            var rt = rawTarget as TweenPos;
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
