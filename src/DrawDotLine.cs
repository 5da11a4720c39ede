/*
 * Shows a guide along a fixed list of points. InitM_Points fills m_Points, DrawLine smooths them
 * into a curve on the attached LineRenderer, and FingerMove loops a Spine finger along the same
 * points. Each DrawLine call rebuilds the curve through CheckPaths: segment midpoints, midpoints
 * of those, two control points per interior point, then Bezier samples into m_Paths. ClearLine and
 * RemoveLastVertex only edit m_Points, so DrawLine must run again to show the change. The
 * singleton comes from Instance or AsyPreLoad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class DrawDotLine : MonoBehaviour
{
    private static DrawDotLine _instance;

    /// <summary>
    /// Vertex counter changed by RemoveLastVertex and ClearLine; it starts at 0, so Initialize
    /// leaves the renderer with no positions.
    /// </summary>
    private int lengthOflineRenderer;
    /// <summary>
    /// Read only by PlayAudio to choose the clip number.
    /// </summary>
    private int index = 0;

    private LineRenderer lineRenderer;
    /// <summary>
    /// Depth given to every drawn position.
    /// </summary>
    private float offsetZ = -100f;

    /// <summary>
    /// Work lists rebuilt on each DrawLine: for N points, m_MidPoints holds N-1 entries,
    /// m_MidMidPoints N-2 and m_ControlPoints 2(N-2).
    /// </summary>
    private List<Vector3> m_ControlPoints = new List<Vector3>();
    private List<Vector3> m_MidMidPoints = new List<Vector3>();
    private List<Vector3> m_MidPoints = new List<Vector3>();
    /// <summary>
    /// Smoothed output for the LineRenderer; for N ≥ 3 points it holds 2 + 9(N-1) entries, for
    /// example 20 for 3 points.
    /// </summary>
    private List<Vector3> m_Paths = new List<Vector3>();
    private List<Vector3> m_Points = new List<Vector3>();
    /// <summary>
    /// Each Bezier segment adds BezierPointCount-1 samples, at t = 0.1 to 0.9 for the value 10.
    /// </summary>
    private int BezierPointCount = 10;
    public Material[] Materials;

    [HideInInspector]
    public bool isStop;

    public static DrawDotLine Instance
    {
        get
        {
            // An instance already in the scene is reused before the prefab is loaded from
            // Prefab/Canvas.
            if (_instance == null)
            {
                _instance = FindObjectOfType<DrawDotLine>();
                if (_instance == null)
                {
                    _instance = Object.Instantiate(ResourceManager.LoadMono<DrawDotLine>("Prefab/Canvas", "DrawDotLine"));
                }
            }
            return _instance;
        }
    }

    public GameObject FingerAni;
    /// <summary>
    /// Coroutine that loads the prefab asynchronously and yields one frame at a time until the
    /// loader callback has run; it ends at once if an instance already exists.
    /// </summary>
    public static IEnumerator AsyPreLoad()
    {
        if (_instance == null)
        {
            bool wait = true;
            string path = "Prefab/Canvas/DrawDotLine";
            AsynResourceLoader.Instance.Load<DrawDotLine>(path, (obj) =>
            {
                // Checked again because the singleton may have been set while the load was
                // pending; the preloaded copy is left inactive.
                if (_instance == null)
                {
                    _instance = Object.Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });
            while (wait)
            {
                yield return null;
            }
        }
    }

    

    private void Awake()
    {
        // A component claims the singleton and caches its LineRenderer only if none is set yet;
        // any other skips Initialize.
        if (_instance == null)
        {
            _instance = this;
            Initialize();
        }
    }

    protected void Initialize()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.sortingOrder = 0;
        lineRenderer.positionCount = lengthOflineRenderer;
    }

    //引导线的初始化
    public void InitM_Points(List<Vector3> points)
    {
        // Appends without clearing, so ClearLine must come first when a new guide replaces the old
        // one.
        foreach (var point in points)
        {
            m_Points.Add(point);
        }
    }

    public void FingerMove()
    {
        var spine = FingerAni.GetComponent<SkeletonAnimation>();
        // Killing running tweens first keeps repeated calls, including the one from OnComplete,
        // from stacking paths on the finger.
        FingerAni.transform.DOKill();
        if (m_Points.Count == 0)
        {
            return;
        }
        if (FingerAni == null)
        {
            return;
        }
        // Each loop restarts at the first point, plays "rc" once and then queues "xh" looping.
        spine.transform.position = m_Points[0];
        spine.AnimationState.SetAnimation(0, "rc", false);
        spine.AnimationState.AddAnimation(0, "xh", true, 0f);
        // The first point is dropped because the finger already stands there; DOPath runs from the
        // current position through the rest.
        List<Vector3> list = new List<Vector3>(m_Points);
        list.RemoveAt(0);
        // A Catmull-Rom path over 3 s; on completion FingerMove calls itself, so the motion loops
        // from the first point.
        FingerAni.transform.DOPath(list.ToArray(), 3, PathType.CatmullRom, PathMode.Full3D, 10, null).OnComplete(() =>
        {
            FingerMove();
        });
        spine.AnimationState.AddAnimation(0, "tc", false, 1.5f);
    }

    public void DrawLine()
    {
        CheckPaths();
        int count = m_Paths.Count;
        lineRenderer.positionCount = count;

        for (int i = 0; i < count; i++)
        {
            // z is forced to offsetZ because midpoints and control points are built with z = 0.
            m_Paths[i] = new Vector3(m_Paths[i].x, m_Paths[i].y, offsetZ);
            lineRenderer.SetPosition(i, m_Paths[i]);
        }
    }

    public void RemoveLastVertex()
    {
        // positionCount follows this counter, not m_Paths; the next DrawLine call sets it from the
        // smoothed path again.
        lengthOflineRenderer--;
        index--;

        lineRenderer.positionCount = lengthOflineRenderer;

        if (m_Points.Count > 0)
        {
            m_Points.RemoveAt(m_Points.Count - 1);
        }
    }

    public void ClearLine()
    {
        // Empties m_Points and sets index back to 0, so PlayAudio next uses clip 1.
        lengthOflineRenderer = 1;
        index = 0;

        lineRenderer.positionCount = lengthOflineRenderer;

        m_Points.Clear();
    }

    //播放音频
    public void PlayAudio()
    {
        // index 0 plays "word_lined_combo1", index 2 plays "word_lined_combo3".
        LevelSounds.Instance.PlayAudio("word_lined_combo" + (index + 1));
    }

    private void CheckPaths()
    {
        // Each step reads the list built by the one before, so the order cannot change.
        initMidPoints(m_MidPoints, m_Points);
        initMidPoints(m_MidMidPoints, m_MidPoints);
        initControlPoints(m_Points, m_MidPoints, m_MidMidPoints);
        initPaths(m_Points, m_ControlPoints);
    }

    private void initMidPoints(List<Vector3> MidPoints, List<Vector3> origPoints)
    {
        // The loop stops at the last point, so N points give N-1 midpoints and an empty or
        // single-point list gives none; new Vector3(x, y) leaves z at 0.
        MidPoints.Clear();

        for (var i = 0; i < origPoints.Count; i++)
        {
            var midPoint = Vector3.zero;
            if (i == origPoints.Count - 1)
            {
               return;
            }
            midPoint = new Vector3((origPoints[i].x + origPoints[i + 1].x) / 2, (origPoints[i].y + origPoints[i + 1].y) / 2);
            MidPoints.Add(midPoint);
        }
    }

    private void initControlPoints(List<Vector3> points, List<Vector3> midPoints, List<Vector3> midMidPoints)
    {
        m_ControlPoints.Clear();
        for (var i = 0; i < points.Count; i++)
        {
            // End points get no control points; for each interior point the segment between its
            // two neighbouring midpoints is shifted so that segment's midpoint lands on the point.
            if (i == 0 || i == points.Count - 1)
                continue;
            Vector3 startControlPoint, endControlPoint;
            startControlPoint = new Vector3();
            endControlPoint = new Vector3();

            // Example: points (0,0), (2,2), (4,0) give midpoints (1,1) and (3,1), their midpoint
            // (2,1), so the controls are (1,2) before and (3,2) after the middle point.
            startControlPoint.x = points[i].x - (midMidPoints[i - 1].x) + midPoints[i - 1].x;
            startControlPoint.y = points[i].y - (midMidPoints[i - 1].y) + midPoints[i - 1].y;

            endControlPoint.x = points[i].x - (midMidPoints[i - 1].x) + midPoints[i].x;
            endControlPoint.y = points[i].y - (midMidPoints[i - 1].y) + midPoints[i].y;

            m_ControlPoints.Add(startControlPoint);
            m_ControlPoints.Add(endControlPoint);
        }
    }

    private void initPaths(List<Vector3> origPoints, List<Vector3> controlPoints)
    {
        m_Paths.Clear();
        // Fewer than two points yield an empty path, so nothing is drawn.
        if (origPoints.Count < 2)
            return;

        for (var i = 0; i < origPoints.Count; i++)
        {
            var count = origPoints.Count;
            // The first point is kept as is; with exactly two points the loop adds only both ends,
            // a straight line.
            if (i == 0)
            {
                m_Paths.Add(origPoints [i]);

                if (count > 2)
                {
                    // The first segment is quadratic through the control point on the near side of
                    // point 1.
                    addBezierPaths(3, new Vector3[]{ origPoints [i], controlPoints [i * 2], origPoints [i + 1] });
                }
            }else if (i < count - 2)
            {
                // Middle segments are cubic: control 2i-1 lies after point i and control 2i before
                // point i+1.
                addBezierPaths(4, new Vector3[]{ origPoints [i], controlPoints [i * 2 - 1], controlPoints [i * 2], origPoints [i + 1] });
            }else if (i == count - 2)
            {
                // The last segment is quadratic through the final control point, the one after
                // point N-2.
                addBezierPaths(3, new Vector3[]{ origPoints [i], controlPoints [controlPoints.Count - 1], origPoints [i + 1] });

            }else
            {
                // The final point is appended as is; interior points are never appended, only the
                // samples on either side of them.
                m_Paths.Add(origPoints [i]);
            }

        }

    }

    private void addBezierPaths(int n,Vector3[] Points)    {
        // dt is 0.1 for 10 samples; the loops start at dt and stop before t = 1, leaving both ends
        // out.
        var dt = 1.0f / BezierPointCount;
        if (n > Points.Length)
        {
            Debug.LogError("点数不足，无法完成贝塞尔曲线计算");
        }

        switch (n)
        {
        // 如果只有两个点，则实际上呈直线状
        case 2:
                for (int i = 1; i < BezierPointCount; i++)
                {
                    m_Paths.Add(BezierCurve(Points[0], Points[1], i * dt));
                }
                break;
            // 3个点，二阶贝塞尔曲线
        case 3:
            for (int i = 1; i < BezierPointCount; i++)
            {
                m_Paths.Add(BezierCurve(Points[0], Points[1], Points[2], i * dt));
            }
            break;
            // 4个点，三阶贝塞尔曲线
        case 4:
                for (int i = 1; i < BezierPointCount; i++)
                {
                    m_Paths.Add(BezierCurve(Points[0], Points[1], Points[2], Points[3], i * dt));
                }
                break;
        }
    }

    // 一阶贝塞尔曲线，也就是直线
    public static Vector3 BezierCurve(Vector3 P0, Vector3 P1, float t)
    {
        var point = Vector3.zero;

        var u = 1 - t;
        point = u * P0 + P1 * t;

        return point;
    }
    // 二阶贝塞尔曲线
    public static Vector3 BezierCurve(Vector3 P0, Vector3 P1, Vector3 P2, float t)
    {
        var point = Vector3.zero;

        var u = (1 - t) * (1 - t);
        var tm = t * (1 - t);
        var tt = t * t;
        // At t = 0.5 the weights are 0.25, 0.5 and 0.25.
        point = P0 * u + 2 * tm * P1 + tt * P2;

        return point;
    }
    // 三阶贝塞尔曲线
    public static Vector3 BezierCurve(Vector3 P0, Vector3 P1, Vector3 P2, Vector3 P3, float t)
    {
        var point = Vector3.zero;

        var u = (1 - t) * (1 - t) * (1 - t);
        var utm = (1 - t) * (1 - t) * t;
        var trv = t * t * (1 - t);
        var _trv = t * t * t;
        // At t = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125.
        point = P0 * u + 3 * utm * P1 + 3 * trv * P2 + P3 * _trv;

        return point;
    }
}
