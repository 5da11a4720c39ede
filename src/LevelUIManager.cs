/*
 * The level list canvas (LevelScrollRect > LevelGrid). Enabling it slides the list in: from the
 * left when coming back from a level (mode "Quit"), otherwise from the right.
 */
using DG.Tweening;
using UnityEngine;

public class LevelUIManager : MonoBehaviour
{
    private static LevelUIManager _instance;

    public static LevelUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LevelUIManager>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<LevelUIManager>("Prefab/Canvas", "LevelCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// HideMoveCurve is public and used by callers of LsrMoveAni. OnEnable here uses only
    /// ShowMoveCurve.
    /// </summary>
    public AnimationCurve ShowMoveCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1f, 1f));
    public AnimationCurve HideMoveCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1f, 1f));
    public float moveTime = 0.5f;
    /// <summary>
    /// Start x positions on either side of the resting x of 0, which LsrMoveAni slides the list to.
    /// </summary>
    public float leftPosX = -834f;
    public float rightPosX = 819f;

    /// <summary>
    /// Set by the caller before the canvas is enabled. Only the exact value "Quit" is tested; any
    /// other value, empty included, means a slide from the right.
    /// </summary>
    [HideInInspector]
    public string mode = string.Empty;

    private RectTransform _lsr;

    private RectTransform Lsr
    {
        get
        {
            if (_lsr == null)
            {
                _lsr = (RectTransform)transform.Find("LevelScrollRect");
            }
            return _lsr;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    void OnEnable()
    {
        // Every time the list appears, the shared return button is switched to level mode.
        CommonUIManager.Instance.returnBtt.ReturnMode = ReturnMode.LevelMode;
        var pos = Lsr.anchoredPosition;
        // For example, after mode "Quit" the list jumps to x -834 and slides to 0 over moveTime
        // (0.5 s); otherwise it starts at 819.
        pos.x = mode == "Quit" ? leftPosX : rightPosX;
        Lsr.anchoredPosition = pos;
        LsrMoveAni(0, ShowMoveCurve);
    }

    public void LsrMoveAni(float posX, AnimationCurve curve)
    {
        // Stops a slide still running, so two tweens never fight over the same anchored position.
        Lsr.DOKill();
        Lsr.DOAnchorPosX(posX, moveTime).SetEase(curve);
    }

    void Update()
    {
        // Escape acts like the return button, except while input is disabled or a float panel is
        // showing.
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput && !UIFloatPanel.IsShow())
        {
            CommonUIManager.Instance.returnBtt.OnReturnButtonClick();
        }
    }
}
