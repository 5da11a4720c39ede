/*
 * Drives a Spine bottle skeleton in the level UI. Show registers the skeleton with
 * ThemesUIGamePlay and hides both objects while the level is in chapter bottleCharpterIndex with
 * sectionIndex below bottleSectionIndex. Otherwise it plays a one-shot entry clip followed by one
 * of two looping clips, picked by ExtraWordDao.IsFull. OnButtonClick and PlayAddExtraWordAni pick
 * their loop the same way, and OnEnable keeps the renderer off for one frame.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;

public class BottleAnimation : MonoBehaviour
{
    public SkeletonAnimation bottleAnimation;
    [HideInInspector]
    public GameObject ExtraWordsImage;
    [HideInInspector]
    public bool isExtraWord;
    /// <summary>
    /// Left at 0, so with bottleSectionIndex = 1 the bottle is hidden only in chapter 0, section 0;
    /// chapter 0, section 1 shows it.
    /// </summary>
    private int bottleCharpterIndex;
    private int bottleSectionIndex = 1;
    private Renderer _renderer;

    /// <summary>
    /// The renderer comes from bottleAnimation's object, not this one, and is fetched on first use.
    /// </summary>
    private Renderer _Renderer
    {
        get
        {
            if (_renderer == null)
            {
                _renderer = bottleAnimation.GetComponent<Renderer>();
            }
            return _renderer;
        }
    }

    private void Start()
    {
        Show();
    }

    void OnEnable()
    {
        // Turned off here and back on one frame later by DoEnableRender, so the skeleton is not
        // drawn in the frame it is enabled.
        _Renderer.enabled = false;
        StartCoroutine(DoEnableRender());
    }

    private IEnumerator DoEnableRender()
    {
        yield return null;
        _Renderer.enabled = true;
    }

    /// <summary>
    /// Same visibility rule as Show, but without the ThemesUIGamePlay registration or any clip.
    /// </summary>
    public void ShowNo()
    {
        if (CreateGameLevel.Instance.chapterIndex == bottleCharpterIndex &&
            CreateGameLevel.Instance.sectionIndex < bottleSectionIndex)
        {
            bottleAnimation.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
        else
        {
            bottleAnimation.gameObject.SetActive(true);
            gameObject.SetActive(true);
        }
    }

    public void Show()
    {
        MonoSingleton<ThemesUIGamePlay>.Instance.bottle = bottleAnimation.gameObject;
        MonoSingleton<ThemesUIGamePlay>.Instance.SwitchingAniThemes();

        if (CreateGameLevel.Instance.chapterIndex == bottleCharpterIndex &&
            CreateGameLevel.Instance.sectionIndex < bottleSectionIndex)
        {
            bottleAnimation.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
        else
        {
            bottleAnimation.gameObject.SetActive(true);
            gameObject.SetActive(true);
            // AnimationState can be null before the skeleton is set up; then the objects are only
            // activated.
            if (bottleAnimation.AnimationState != null)
            {
                bottleAnimation.AnimationState.SetAnimation(0, "rc", false); 
                // A delay of 0 in AddAnimation queues the loop to start when the one-shot clip
                // ends.
                if (ExtraWordDao.IsFull())
                {
                    bottleAnimation.AnimationState.AddAnimation(0, "xh2", true, 0);
                }
                else
                {
                    bottleAnimation.AnimationState.AddAnimation(0, "xh", true, 0);
                }
            }
        }
    }

    public void Hide()
    {
        if (bottleAnimation.AnimationState == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // Deactivation waits for the one-shot clip's Complete event; with no state it happens at
        // once.
        bottleAnimation.AnimationState.SetAnimation(0, "tc", false).Complete += obj => { gameObject.SetActive(false); };
    }

    public void PlayStayAni()
    {
        if (bottleAnimation.AnimationState == null)
        {
            return;
        }
        bottleAnimation.AnimationState.SetAnimation(0, "xh", true);
    }

    public void OnButtonClick()
    {
        // While WordsManager.isLock is set, no sound, panel, analytics event or banner fires.
        if (MonoSingleton<WordsManager>.Instance.isLock)
        {
            return;
        }
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        bottleAnimation.AnimationState.SetAnimation(0, "dianji", false);
        if (ExtraWordDao.IsFull())
        {
            bottleAnimation.AnimationState.AddAnimation(0, "xh2", true, 0);
        }
        else
        {
            bottleAnimation.AnimationState.AddAnimation(0, "xh", true, 0);
        }
        ExtraWords.Instance.gameObject.SetActive(true);
        SDKBridge.GetInstance().Analytic(AnalyticConstant.CLICK_EXTRA_WORD);
        if (SDKBridge.GetInstance().FloatingWindowBanner())
        {
            AdProviderCaptain.getInstance().ShowAds_SmallBanner();
        }

        // Nothing in this class resets this flag.
        isExtraWord = true;
    }

    public void PlayAddExtraWordAni()
    {
        if (bottleAnimation.AnimationState == null)
        {
            return;
        }

        if (ExtraWordDao.IsFull())
        {
            bottleAnimation.AnimationState.SetAnimation(0, "shouji", false);
            bottleAnimation.AnimationState.AddAnimation(0, "xh2", true, 0);
        }
        else
        {
            bottleAnimation.AnimationState.SetAnimation(0, "shouji", false);
            bottleAnimation.AnimationState.AddAnimation(0, "xh", true, 0);
        }
    }

    public void ChangeRendererOrderTo(int order)
    {
        _Renderer.sortingOrder = order;
    }
}
