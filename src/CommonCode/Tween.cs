/*
 * Drives a time-based animation of some property on a Unity object; subclasses decide which
 * property changes and how. Awake stores the reciprocal of the duration and any random start
 * offsets, then calls the subclass onAwake. Each Update first uses up the delay, then moves
 * _timeStamp forward by the rule for the tween type, then calls onUpdate. Subclasses usually turn
 * _timeStamp into a value through curvePercent. replay resets both counters and turns the
 * component back on; copyTo gives another instance the same timing settings and runs its Awake
 * again.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CommonCode {
    public abstract class Tween : MonoBehaviour {

        /// <summary>
        /// Once stops at the end, Loop restarts from the start, and PingPong plays the curve
        /// backwards and then forwards on each cycle.
        /// </summary>
        public enum eTweenType {
            Once,
            Loop,
            PingPong,
        }

        /// <summary>
        /// Seconds to wait before _timeStamp begins to advance; a value of 0 means no wait.
        /// </summary>
        [SerializeField]
        protected float _delay;

        [SerializeField]
        protected float _duration = 1.0f;

        [SerializeField]
        protected eTweenType _tweenType;

        [SerializeField]
        protected AnimationCurve _curve = new AnimationCurve(new Keyframe(0,0),new Keyframe(1,1));

        /// <summary>
        /// When true, subclasses apply the start value at once in Start and in replay, instead of
        /// waiting for the first Update after the delay.
        /// </summary>
        [SerializeField]
        protected bool _preUpdate = true;

        /// <summary>
        /// True advances by Time.deltaTime, so the animation slows or pauses with Time.timeScale;
        /// false uses unscaled time.
        /// </summary>
        [SerializeField]
        protected bool _useTimeScale;

        [SerializeField]
        protected bool _randStartDelay;

        [SerializeField]
        protected bool _randStartTime;

        /// <summary>
        /// Invoked once when a Once tween finishes, and at every wrap for Loop and PingPong.
        /// </summary>
        public UnityEvent _onEnd;

        /// <summary>
        /// Delay seconds already elapsed; the tween waits while this is below _delay.
        /// </summary>
        protected float _delayStamp;
        /// <summary>
        /// Seconds into the current cycle. For PingPong it can be negative, down to about
        /// -_duration.
        /// </summary>
        protected float _timeStamp;
        /// <summary>
        /// 1 / _duration, so _timeStamp * _mulFactor gives the progress fraction, e.g. 0.5 s into a
        /// 2 s tween is 0.25.
        /// </summary>
        protected float _mulFactor;

        //------------------------------------------------

        protected abstract void onAwake();
        protected abstract void onUpdate();

        /// <summary>
        /// Curve value at the current progress fraction; subclasses multiply it by their from-to
        /// difference.
        /// </summary>
        protected float curvePercent {
            get {
                switch (_tweenType) {
                    default:
                        return 0.0f;
                    case eTweenType.Once:
                        return _curve.Evaluate(_timeStamp * _mulFactor);
                    case eTweenType.Loop:
                        return _curve.Evaluate(_timeStamp * _mulFactor);
                    case eTweenType.PingPong:
                        // After a PingPong wrap _timeStamp is negative, so the absolute value
                        // falls from 1 to 0 and then rises again: the curve plays backwards, then
                        // forwards.
                        return _curve.Evaluate(Mathf.Abs(_timeStamp * _mulFactor));
                    }
            }
        }

        private void Awake() {
            _mulFactor = 1.0f / _duration;
            // A random _delayStamp in [0, _delay) shortens the first wait, so several copies do
            // not start together; tiny delays are ignored.
            if (_delay > 0.001f && _randStartDelay) {
                _delayStamp = UnityEngine.Random.Range(0.0f, _delay);
            }

            // A random start time makes the first cycle begin part-way through.
            if (_randStartTime) {
                _timeStamp = UnityEngine.Random.Range(0.0f, _duration);
            }
            onAwake();
        }

        private void Update() {
            // While delaying, return before onUpdate, so the target keeps whatever value it had.
            if (_delayStamp < _delay) {
                if (_useTimeScale) {
                    _delayStamp += Time.deltaTime;
                }
                else {
                    _delayStamp += Time.unscaledDeltaTime;
                }
                return;
            }

            switch (_tweenType) {
                case eTweenType.Once:
                    // The end check runs before advancing, so onUpdate runs one more frame with
                    // _timeStamp just past _duration before the tween is turned off.
                    if (_timeStamp > _duration) {
                        _onEnd.Invoke();
                        enabled = false;
                        return;
                    }

                    if (_useTimeScale) {
                        _timeStamp += Time.deltaTime;
                    }
                    else {
                        _timeStamp += Time.unscaledDeltaTime;
                    }
                    break;
                case eTweenType.Loop:
                    if (_useTimeScale) {
                        _timeStamp += Time.deltaTime;
                    }
                    else {
                        _timeStamp += Time.unscaledDeltaTime;
                    }

                    // Subtracting one duration keeps any overshoot, e.g. duration 1 and _timeStamp
                    // 1.03 gives 0.03.
                    if (_timeStamp > _duration) {
                        _timeStamp -= _duration;
                        _onEnd.Invoke();
                    }
                    break;
                case eTweenType.PingPong:
                    if (_useTimeScale) {
                        _timeStamp += Time.deltaTime;
                    }
                    else {
                        _timeStamp += Time.unscaledDeltaTime;
                    }

                    if (_timeStamp > _duration) {
                        // Jumping to about -_duration starts the backward half. For example,
                        // duration 2 and _timeStamp 2.01 gives -1.99, which is progress 0.995.
                        _timeStamp -= _duration * 2.0f;
                        _onEnd.Invoke();
                    }
                    break;
            }

            onUpdate();
        }

        /// <summary>
        /// _delay is read every frame, so raising it above the elapsed _delayStamp while running
        /// pauses the tween again until the new delay passes.
        /// </summary>
        public void setDelay(float delay) {
            _delay = delay;   
        }

        /// <summary>
        /// Resets both counters without new random offsets, and turns the component back on in case
        /// a Once tween had turned itself off.
        /// </summary>
        public void replay() {
            enabled = true;
            _delayStamp = 0;
            _timeStamp = 0.0f;
            if (_preUpdate) {
                onUpdate();
            }
        }

        /// <summary>
        /// The target gets the same AnimationCurve instance, not a copy, plus a new empty _onEnd,
        /// so no listeners carry over. Awake is rerun so the target recomputes _mulFactor and its
        /// random offsets from the copied values.
        /// </summary>
        public virtual void copyTo(Tween rawTarget) {
            rawTarget._delay = _delay;
            rawTarget._duration = _duration;
            rawTarget._tweenType = _tweenType;
            rawTarget._curve = _curve;
            rawTarget._useTimeScale = _useTimeScale;
            rawTarget._randStartDelay = _randStartDelay;
            rawTarget._randStartTime = _randStartTime;

            rawTarget._onEnd = new UnityEvent();
            rawTarget.Awake();
        }
    }
}
