/*
 * Runs UI panel entry and exit effects from one hidden host object that survives scene loads.
 * Callers get it through GetInstance and pass a panel. Each public method starts a coroutine that
 * combines DOTween moves, MyDotweenAdd fades and legacy Animation clips, and several of them later
 * destroy the panel's parent or grandparent. Start preloads six clips into a shared array. While a
 * slot is still empty, a routine loads a fallback clip by path. Most routines need a fixed
 * hierarchy in which the panel's parent has a child named Curtain or BackGround.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class UIMovement : MonoBehaviour
{

    private static UIMovement instance = null;

    /// <summary>
    /// Builds the host on the first call. HideAndDontSave keeps it out of the hierarchy and out of
    /// saved scenes, and DontDestroyOnLoad keeps it across scene changes, so every later call
    /// returns this same component.
    /// </summary>
    public static UIMovement GetInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("UIMovement");
            go.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(go);
            instance = go.AddComponent<UIMovement>();
        }
        return instance;
    }

    /// <summary>
    /// Slot order: 0 my move-in, 1 my move-out, 2 shop items, 3 popup in, 4 popup out, 5 paper. A
    /// null slot makes a routine load its clip by path instead.
    /// </summary>
    AnimationClip[] m_animationChips = new AnimationClip[6];
    /// <summary>
    /// Holds only the latest UI_MyMoveOut routine. A second call overwrites the handle, so
    /// UI_MyMoveOutStop can stop only the newest one.
    /// </summary>
    Coroutine m_myMoveOutRoutine;
    /// <summary>
    /// 等待预加载动画
    /// </summary>
    IEnumerator _GetAnimations()
    {
        float time = Time.time;
        m_animationChips[0] = Resources.Load("Animations/UI_MyMoveIn1") as AnimationClip;
        yield return m_animationChips[0];
        m_animationChips[1] = Resources.Load("Animations/UI_MyMoveOut1") as AnimationClip;
        yield return m_animationChips[1];
        m_animationChips[2] = Resources.Load("Animations/UI_MoveIn_ShopItems") as AnimationClip;
        yield return m_animationChips[2];
        m_animationChips[3] = Resources.Load("Animations/UI_MoveIn_Popup") as AnimationClip;
        yield return m_animationChips[3];
        m_animationChips[4] = Resources.Load("Animations/UI_MoveOut_Popup") as AnimationClip;
        yield return m_animationChips[4];
        m_animationChips[5] = Resources.Load("Animations/UI_MoveIn_Paper") as AnimationClip;
        yield return m_animationChips[5];
    }
    void Start()
    {
        StartCoroutine(_GetAnimations());
    }

    /// <summary>
    /// Hides go at once. The routine shows it again after the end of the frame and slides it in
    /// from off-screen.
    /// </summary>
    public void UIMoveIn(GameObject go, Vector2 FromDirection, float time)
    {
        go.SetActive(false);
        StartCoroutine(_UIMoveIn(go, FromDirection, time));
    }
    IEnumerator _UIMoveIn(GameObject go, Vector2 Dir, float time)
    {
        yield return new WaitForEndOfFrame();

        go.SetActive(true);
        Vector2 m_Pos = go.transform.localPosition;
        float X = 0;
        float Y = 0;
        // The start point is in world space: Dir (1,0) starts at (1800,0) and Dir (0,-1) at
        // (0,-3200). The OutBack tween then moves the transform to the world origin, going
        // slightly past it before settling.
        X = Dir.x * 1800;
        Y = Dir.y * 3200;
        go.transform.position = new Vector2(X, Y);
        yield return 0;
        go.transform.position = new Vector2(X, Y);
        go.transform.DOMove(Vector2.zero, time).SetEase(Ease.OutBack);
    }


    public void UIMoveOut(GameObject go, Vector2 ToDirection, float time)
    {
        // With no object to destroy, only the move tween runs.
        UIMoveOut(go, ToDirection, time, null, null);
    }
    public void UIMoveOut(GameObject go, Vector2 ToDirection, float time, GameObject Go_Destroy)
    {
        // Go_Destroy must have a child named Curtain. If Find returns null, reading gameObject
        // throws before any tween starts.
        UIMoveOut(go, ToDirection, time, Go_Destroy, Go_Destroy.transform.Find("Curtain").gameObject);
    }
    public void UIMoveOut(GameObject go, Vector2 ToDirection, float time, GameObject Go_Destroy, GameObject Go_Fade)
    {
        Vector2 m_Pos = go.transform.position;
        float X = 0;
        float Y = 0;

        // Here the offset is added to the current position and not used as an absolute point: from
        // (0,0) with ToDirection (0,1) the target is (0,3200).
        X = ToDirection.x * 1800;
        Y = ToDirection.y * 3200;

        go.transform.DOMove(m_Pos + new Vector2(X, Y), time).SetEase(Ease.InOutBack);
        if (Go_Destroy != null)
        {
            StartCoroutine(destroyGo(Go_Destroy, time, Go_Fade));
        }
    }
    /// <summary>
    /// Splits waitTime 60/40. With time 0.5 the fade object is destroyed at 0.3 s and go at 0.5 s,
    /// when the move tween ends.
    /// </summary>
    IEnumerator destroyGo(GameObject go, float waitTime, GameObject go_fade)
    {
        yield return new WaitForSeconds(waitTime * 0.6f);
        if (go_fade != null)
        {
            GameObject.Destroy(go_fade);
        }
        yield return new WaitForSeconds(waitTime * 0.4f);
        GameObject.Destroy(go);
    }

    #region HOME UI
    public void UI_MoveIn(GameObject go)
    {
        // The parent stays hidden until the clip is attached, so the panel is never seen in its
        // pre-animation pose.
        go.transform.parent.gameObject.SetActive(false);
        StartCoroutine(_MoveIn(go));
    }

    IEnumerator _MoveIn(GameObject go)
    {
        yield return 0;
        // The Curtain fade starts one frame after the hide. The parent is made active again only
        // once the clip is ready.
        MyDotweenAdd.FadeFrom(go.transform.parent.Find("Curtain").gameObject, 0, 0.5f, Ease.Linear);
        Animation m_Animation = go.AddComponent<Animation>();
        AnimationClip m_clip;
        if (m_animationChips[0] != null)
            m_clip = m_animationChips[0];
        else
        {
            m_clip = Resources.Load("Animations/UI_MoveIn") as AnimationClip;
            yield return m_clip;
        }
        go.transform.parent.gameObject.SetActive(true);
        m_Animation.AddClip(m_clip, "UI_MoveIn");

        m_Animation.Play("UI_MoveIn");
    }

    public void UI_MyMoveIn(GameObject go)
    {
        go.transform.parent.gameObject.SetActive(false);
        StartCoroutine(_MyMoveIn(go));
    }

    IEnumerator _MyMoveIn(GameObject go)
    {
        yield return 0;
        MyDotweenAdd.FadeFrom(go.transform.parent.Find("BackGround").gameObject, 0, 0.5f, Ease.Linear);
        var m_Animation = go.GetComponent<Animation>();

        // Reuses an existing Animation component, so showing the same panel again does not add
        // another one.
        if (m_Animation == null)
        {
            m_Animation = go.AddComponent<Animation>();
        }
        AnimationClip m_clip;
        if (m_animationChips[0] != null)
            m_clip = m_animationChips[0];
        else
        {
            m_clip = Resources.Load("Animations/UI_MyMoveIn1") as AnimationClip;
            yield return m_clip;
        }
        go.transform.parent.gameObject.SetActive(true);
        // The clip is registered under a fixed name so Play can find it. Adding it again under the
        // same name on a later show replaces the earlier entry.
        m_Animation.AddClip(m_clip, "UI_MyMoveIn1");
        m_Animation.Play("UI_MyMoveIn1");
    }


    public void UI_MoveOut(GameObject go)
    {
        StartCoroutine(_MoveOut(go));
    }
    IEnumerator _MoveOut(GameObject go)
    {
        yield return 0;
        // The Curtain and the panel fade together over 0.9 s. The destroy routine is started
        // before the clip is chosen and removes the panel's grandparent when the fade ends.
        MyDotweenAdd.FadeTo(go.transform.parent.Find("Curtain").gameObject, 0, 0.9f, Ease.Linear);
        MyDotweenAdd.FadeTo(go, 0, 0.9f, Ease.Linear);
        StartCoroutine(DestroyUIGo(go, 0.9f));
        Animation m_Animation = go.GetComponent<Animation>();
        if (m_Animation == null)
        {
            m_Animation = go.AddComponent<Animation>();
        }
        AnimationClip m_clip;
        if (m_animationChips[1] != null)
            m_clip = m_animationChips[1];
        else
        {
            m_clip = Resources.Load("Animations/UI_MoveOut") as AnimationClip;
            yield return m_clip;
        }
        m_Animation.AddClip(m_clip, "UI_MoveOut");
        m_Animation.Play("UI_MoveOut");
    }
    public void UI_MyMoveOut(GameObject go)
    {
        // Keeps the handle so UI_MyMoveOutStop can cancel the exit before the fade callback hides
        // the parent.
        m_myMoveOutRoutine = StartCoroutine(_MyMoveOut(go));
    }
    public void UI_MyMoveOutStop(GameObject go)
    {
        if (m_myMoveOutRoutine != null)
            StopCoroutine(m_myMoveOutRoutine);
    }
    IEnumerator _MyMoveOut(GameObject go)
    {
        Animation m_Animation = go.GetComponent<Animation>();
        if (m_Animation == null)
        {
            m_Animation = go.AddComponent<Animation>();
        }
        AnimationClip m_clip;
        if (m_animationChips[1] != null)
            m_clip = m_animationChips[1];
        else
        {
            m_clip = Resources.Load("Animations/UI_MyMoveOut1") as AnimationClip;
            // The fallback path waits one frame after loading. The extra frames after AddClip and
            // Play let the clip start before the fades begin.
            yield return null;
        }
        m_Animation.AddClip(m_clip, "UI_MyMoveOut1");
        yield return null;
        m_Animation.Play("UI_MyMoveOut1");
        yield return null;
        var bg = go.transform.parent.Find("BackGround").gameObject;
        MyDotweenAdd.FadeTo(bg, 0, 0.3f, Ease.Linear);
        // When the 0.3 s fade completes, both CanvasGroup alphas go back to 1 and the parent is
        // deactivated. The panel is then hidden but whole, ready for UI_MyMoveIn. The panel and
        // BackGround both need a CanvasGroup.
        MyDotweenAdd.FadeTo(go, 0, 0.3f, Ease.InQuad, () =>
        {
            go.GetComponent<CanvasGroup>().alpha = 1;
            bg.GetComponent<CanvasGroup>().alpha = 1;
            go.transform.parent.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// The empty catch drops any exception, for example when go was already destroyed or has no
    /// grandparent, so the routine ends without error.
    /// </summary>
    IEnumerator DestroyUIGo(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        try
        {
            GameObject.Destroy(go.transform.parent.parent.gameObject);
        }
        catch { }
    }
    /// <summary>
    /// Needs at least five items. Only the first five are used, and each item's parent is what gets
    /// hidden and animated.
    /// </summary>
    public void MoveItems(GameObject[] m_items)
    {
        StartCoroutine(_MoveItems(m_items));
    }
    IEnumerator _MoveItems(GameObject[] m_items)
    {
        GameObject[] m_Buys = new GameObject[5];
        // All five parents are hidden first, then after 0.4 s they reappear one at a time.
        for (int i = 0; i < 5; i++)
        {
            m_Buys[i] = m_items[i].transform.parent.gameObject;
            m_Buys[i].SetActive(false);
        }
        yield return new WaitForSeconds(0.4f);
        for (int i = 0; i < 5; i++)
        {
            m_Buys[i].SetActive(true);
            // Pending transform tweens on the parent are killed before the fade and clip start, so
            // an earlier call's tweens do not fight the new ones.
            m_Buys[i].transform.DOKill();
            yield return 0;
            MyDotweenAdd.FadeTo(m_Buys[i], 1, 0.5f, Ease.Linear);
            var m_Animation = m_Buys[i].AddComponent<Animation>();
            AnimationClip m_clip;
            if (m_animationChips[2] != null)
                m_clip = m_animationChips[2];
            else
            {
                m_clip = Resources.Load("Animations/UI_MoveIn_ShopItems") as AnimationClip;
                yield return m_clip;
            }
            m_Animation.AddClip(m_clip, "UI_MoveIn_ShopItems");
            m_Animation.Play("UI_MoveIn_ShopItems");
            // A random 0 to 0.15 s gap between items staggers the entries, so five items finish in
            // roughly 0.4 s plus a few frames and up to 0.6 s of gaps.
            yield return new WaitForSeconds(Random.Range(0, 0.15f));
        }
    }
    #endregion

    #region 番，事件

    public void UI_MoveIn_Challenge(GameObject go)
    {
        StartCoroutine(_MoveIn_Challenge(go));
    }
    IEnumerator _MoveIn_Challenge(GameObject go)
    {
        MyDotweenAdd.FadeFrom(go, 0, 0.5f, Ease.Linear);
        // Adds a new Animation every time. The matching move-out routine reads this component with
        // GetComponent, so UI_MoveIn_Challenge must run on the same object first.
        Animation m_Animation = go.AddComponent<Animation>();
        AnimationClip m_clip;
        // Shares slot 3 with the popup routine, so once preloading reaches it, the popup-in clip
        // plays under the challenge name.
        if (m_animationChips[3] != null)
            m_clip = m_animationChips[3];
        else
        {
            m_clip = Resources.Load("Animations/UI_MoveIn_Challenge") as AnimationClip;
            yield return m_clip;
        }
        yield return 0;
        m_Animation.AddClip(m_clip, "UI_MoveIn_Challenge");

        m_Animation.Play("UI_MoveIn_Challenge");
    }

    public void UI_MoveOut_Challenge(GameObject go)
    {
        StartCoroutine(_MoveOut_Challenge(go));
    }
    IEnumerator _MoveOut_Challenge(GameObject go)
    {
        yield return 0;
        MyDotweenAdd.FadeTo(go, 0, 0.9f, Ease.Linear);

        // There is no AddComponent fallback here. The component must already be on go, which
        // UI_MoveIn_Challenge provides.
        Animation m_Animation = go.GetComponent<Animation>();
        AnimationClip m_clip;
        // Uses slot 4, the popup-out clip, and leaves go in place, since this routine does not
        // destroy anything.
        if (m_animationChips[4] != null)
            m_clip = m_animationChips[4];
        else
        {
            m_clip = Resources.Load("Animations/UI_MoveOut_Challenge") as AnimationClip;
            yield return m_clip;
        }

        m_Animation.AddClip(m_clip, "UI_MoveOut_Challenge");
        m_Animation.Play("UI_MoveOut_Challenge");
    }

    public void UI_MoveIn_Popup(GameObject go)
    {
        StartCoroutine(_MoveIn_Popup(go));
    }
    IEnumerator _MoveIn_Popup(GameObject go)
    {
        MyDotweenAdd.FadeFrom(go, 0, 0.8f, Ease.OutSine);
        // The fade and the clip start together. The extra frame after loading lets the new
        // component initialize before AddClip.
        Animation m_Animation = go.AddComponent<Animation>();
        AnimationClip m_clip;
        if (m_animationChips[3] != null)
            m_clip = m_animationChips[3];
        else
        {
            m_clip = Resources.Load("Animations/UI_MoveIn_Popup") as AnimationClip;
            yield return m_clip;
        }
        yield return 0;
        Debug.Log(m_Animation + "/" + m_clip);
        m_Animation.AddClip(m_clip, "UI_MoveIn_Popup");

        m_Animation.Play("UI_MoveIn_Popup");
    }

    public void UI_MoveOut_Popup(GameObject go)
    {
        StartCoroutine(_MoveOut_Popup(go));
    }
    IEnumerator _MoveOut_Popup(GameObject go)
    {
        yield return 0;
        MyDotweenAdd.FadeTo(go, 0, 0.9f, Ease.Linear);
        // After the 0.9 s fade, the popup's parent is destroyed. The challenge exit above leaves
        // its object in place instead.
        StartCoroutine(DestroyUIGoSelf(go, 0.9f));
        Animation m_Animation = go.GetComponent<Animation>();
        AnimationClip m_clip;
        if (m_animationChips[4] != null)
            m_clip = m_animationChips[4];
        else
        {
            m_clip = Resources.Load("Animations/UI_MoveOut_Popup") as AnimationClip;
            yield return m_clip;
        }

        m_Animation.AddClip(m_clip, "UI_MoveOut_Popup");
        m_Animation.Play("UI_MoveOut_Popup");
    }

    IEnumerator DestroyUIGoSelf(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        // Unity's overloaded null check is also true for an object destroyed elsewhere in the
        // meantime, so such a popup is skipped.
        if (go != null)
            GameObject.Destroy(go.transform.parent.gameObject);
    }

    #endregion


    #region 新手


    public void UI_MoveIn_Paper(GameObject go)
    {
        StartCoroutine(_MoveIn_Paper(go));
    }

    IEnumerator _MoveIn_Paper(GameObject go)
    {
        // The parent is hidden inside the routine and not by the caller, so the hide and the
        // one-frame wait happen together.
        go.transform.parent.gameObject.SetActive(false);
        yield return 0;
        MyDotweenAdd.FadeFrom(go, 0, 0.6f, Ease.Linear);
        // The try lets panels whose parent has no Curtain child still fade and animate in.
        try
        {
            MyDotweenAdd.FadeFrom(go.transform.parent.Find("Curtain").gameObject, 0, 0.6f, Ease.Linear);
        }
        catch { }
        Animation m_Animation = go.AddComponent<Animation>();
        AnimationClip m_clip;
        if (m_animationChips[5] != null)
            m_clip = m_animationChips[5];
        else
        {
            m_clip = Resources.Load("Animations/UI_MoveIn_Paper") as AnimationClip;
            yield return m_clip;
        }
        go.transform.parent.gameObject.SetActive(true);
        m_Animation.AddClip(m_clip, "UI_MoveIn_Paper");

        m_Animation.Play("UI_MoveIn_Paper");
    }

    /// <summary>
    /// Runs at once, with no coroutine frame: Curtain fades over 0.5 s, the panel over 0.4 s and
    /// shrinks to 90% scale over 0.5 s, and its grandparent is destroyed at 0.5 s.
    /// </summary>
    public void UI_MoveOut_Paper(GameObject go)
    {
        try
        {
            MyDotweenAdd.FadeTo(go.transform.parent.Find("Curtain").gameObject, 0, 0.5f, Ease.Linear);
        }
        catch { }

        MyDotweenAdd.FadeTo(go, 0, 0.4f, Ease.Linear);
        go.transform.DOScale(go.transform.localScale * 0.9f, 0.5f);
        StartCoroutine(DestroyUIGo(go, 0.5f));
    }


    #endregion
}
