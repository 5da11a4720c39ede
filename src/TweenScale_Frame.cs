using UnityEngine;

/// <summary>
/// Scales x and y through keyframes. Each Vector3 holds x,y scale values and, in z, a time. Start
/// turns the times into fractions of the last one. onUpdate lerps the scale inside the segment
/// holding _timeStamp / _duration. The base curve is not used.
/// </summary>
public class TweenScale_Frame : CommonCode.Tween {
    [SerializeField]
    private Vector3[] _frames;

    [SerializeField]
    private bool _isRelative = true;

    private Transform _trans;
    private Vector3 _oriScale;
    /// <summary>
    /// Keeps onUpdate from running before Start has built the frame fractions.
    /// </summary>
    private bool _hasInit;

    /// <summary>
    /// z is never assigned later, so the local z scale stays 1 whatever it was at Start.
    /// </summary>
    Vector3 resScale = new Vector3(1,1,1);

    protected override void onAwake() {
        _trans = transform;
    }

    private int _maxFrame;
    private float[] _framePercent;
    private void Start() {
        // Fewer than two keyframes leave no segment to lerp, so Start throws.
        if (_frames.Length < 2) {
            throw new UnityException("need at least 2 frame");
        }
        _oriScale = _trans.localScale;

        _maxFrame = _frames.Length - 1;
        _framePercent = new float[_frames.Length];

        // The last frame's time sets the scale of the fractions. For example, times 0, 2, 4 become
        // 0, 0.5, 1.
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

        // The last segment is the fallback when progress is at or past the final fraction.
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

        // For example, with fractions 0, 0.5, 1 at progress 0.75, the local factor is (0.75 - 0.5)
        // / 0.5 = 0.5.
        var localFactor = curFrame - _framePercent[maxIndex];
        localFactor /= _framePercent[maxIndex + 1] - _framePercent[maxIndex];

        // Relative mode multiplies the scale captured in Start by the lerped factor per axis. For
        // example, start x 2 and factor 1.5 give 3.
        if (_isRelative) {
            resScale.x = _oriScale.x * Mathf.Lerp(m1.x, m2.x, localFactor);
            resScale.y = _oriScale.y * Mathf.Lerp(m1.y, m2.y, localFactor);
        }
        else {
            resScale.x = Mathf.Lerp(m1.x, m2.x, localFactor);
            resScale.y = Mathf.Lerp(m1.y, m2.y, localFactor);
        }
        _trans.localScale = resScale;
    }

    /// <summary>
    /// Copies nothing unless the target is a TweenScale_Frame; the target then shares this keyframe
    /// array.
    /// </summary>
    public override void copyTo(CommonCode.Tween rawTarget) {
        var rt = rawTarget as TweenScale_Frame;
        if (rt == null) {
            return;
        }

        base.copyTo(rawTarget);

        rt._isRelative = _isRelative;
        rt._frames = _frames;
    }
}
