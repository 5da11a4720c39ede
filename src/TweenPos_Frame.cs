/*
 * Moves the object along keyframes. Each Vector3 holds an x,y position and, in z, the keyframe
 * time. Start divides every time by the last one to get fractions. onUpdate finds the segment
 * containing _timeStamp / _duration and lerps x and y inside it. The base curve is not used here,
 * and local z stays at its value from Start.
 */
using UnityEngine;

public class TweenPos_Frame : CommonCode.Tween {
    [SerializeField]
    private Vector3[] _frames;

    [SerializeField]
    private bool _isRelative = true;

    private Transform _trans;
    private Vector3 _oriPos;
    private int _maxFrame;
    private float[] _framePercent;
    /// <summary>
    /// Guards onUpdate against running before Start has built _framePercent, e.g. replay with
    /// _preUpdate.
    /// </summary>
    private bool _hasInit;

    Vector3 resPos = new Vector3(0, 0, 0);

    protected override void onAwake() {
        _trans = transform;
    }

    private void Start() {
        // Fewer than two keyframes cannot form a segment, so Start throws.
        if(_frames.Length < 2) {
            throw new UnityException("need at least 2 frame");
        }
        _oriPos = _trans.localPosition;
        resPos.z = _oriPos.z;

        _maxFrame = _frames.Length - 1;
        _framePercent = new float[_frames.Length];

        // Only the spacing of frame times matters; the whole path always lasts _duration seconds.
        // For example, times 0, 1, 3 become fractions 0, 0.333, 1.
        var totalTime = _frames[_maxFrame].z;
        for (int i = 0; i < _framePercent.Length; i++) {
            _framePercent[i] = _frames[i].z / totalTime;
        }

        _hasInit = true;
        if (_preUpdate) {
            onUpdate();
        }
    }

    protected override void onUpdate() {
        if (!_hasInit) {
            return;
        }

        // Default segment is the last one, used when progress reaches or passes the final
        // fraction.
        var maxIndex = _maxFrame - 1;
        var curFrame = _timeStamp * _mulFactor;
        for (int i = 1; i < _frames.Length; i++) {
            if (curFrame < _framePercent[i]) {
                maxIndex = i - 1;
                break;
            }
        }

        var m1 = _frames[maxIndex];
        var m2 = _frames[maxIndex + 1];

        // Progress inside the segment. For example, fractions 0, 0.333, 1 at progress 0.5 pick
        // segment 1, giving (0.5 - 0.333) / 0.667 = 0.25.
        var localFactor = curFrame - _framePercent[maxIndex];
        localFactor /= _framePercent[maxIndex + 1] - _framePercent[maxIndex];

        // Relative mode adds the blended x,y to the position captured in Start.
        if (_isRelative) {
            resPos.x = _oriPos.x + Mathf.Lerp(m1.x, m2.x, localFactor);
            resPos.y = _oriPos.y + Mathf.Lerp(m1.y, m2.y, localFactor);
        }
        else {
            resPos.x = Mathf.Lerp(m1.x, m2.x, localFactor);
            resPos.y = Mathf.Lerp(m1.y, m2.y, localFactor);
        }
        _trans.localPosition = resPos;
    }

    /// <summary>
    /// Returns without copying if the target is another type; the target shares this keyframe array
    /// rather than a copy.
    /// </summary>
    public override void copyTo(CommonCode.Tween rawTarget) {
        var rt = rawTarget as TweenPos_Frame;
        if (rt == null) {
            return;
        }

        base.copyTo(rawTarget);

        rt._isRelative = _isRelative;
        rt._frames = _frames;
    }
}
