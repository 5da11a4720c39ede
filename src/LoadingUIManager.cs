/*
 * Provides a single loading-screen instance, taken from the scene, loaded from a prefab, or
 * preloaded asynchronously, and plays its Spine intro, loop and exit animations. AsyPreLoad is a
 * coroutine that waits for the async loader and leaves the new instance inactive. Instance falls
 * back to a synchronous load. ShowLoading plays "rc", then loops "xh" and calls onFinish when the
 * intro ends. HideLoading plays "tc" and calls onFinish when that animation completes.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class LoadingUIManager : MonoBehaviour
{
    public SkeletonAnimation loadingAnimation;
    public Image loadingImage;
    public Sprite[] images;
    private static LoadingUIManager _instance;

    public static LoadingUIManager Instance
    {
        get
        {
            // Lookup order: the cached field, then any object in the scene, and only then a
            // synchronous prefab load.
            if(_instance == null)
            {
                _instance = FindObjectOfType<LoadingUIManager>();
                if(_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<LoadingUIManager>("Prefab/Canvas", "LoadingCanvas"));
                }
            }
            return _instance;
        }
    }

    public static IEnumerator AsyPreLoad()
    {
        yield return null;
        if (_instance == null)
        {
            bool wait = true;
            string path = "Prefab/Canvas/LoadingCanvas";
            AsynResourceLoader.Instance.Load<LoadingUIManager>(path, (LoadingUIManager obj) =>
            {
                // Checked again inside the callback because Instance or Awake may have set the
                // field while loading was in progress; the loop below yields one frame at a time
                // until the callback clears wait.
                if (_instance == null)
                {
                    _instance = GameObject.Instantiate(obj);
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
        // Keeps whichever instance registered first, including one found or loaded through
        // Instance.
        if(_instance == null)
        {
            _instance = this;
        }

        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    private void Start()
    {
        // The integer Range excludes images.Length, so any sprite can be picked; an empty array
        // makes images[0] throw.
        int index = UnityEngine.Random.Range(0, images.Length);
        loadingImage.sprite = images[index];
        loadingImage.SetNativeSize();
    }

    public void ShowLoading(Action onFinish = null)
    {
        StartCoroutine(DoShowLoading(onFinish));
    }

    private IEnumerator DoShowLoading(Action onFinish = null)
    {
        yield return null;
        loadingAnimation.gameObject.SetActive(true);
        MeshRenderer render = loadingAnimation.GetComponent<MeshRenderer>();
        // The renderer stays disabled from the first frame until the yield after SetAnimation, so
        // the skeleton only becomes visible once "rc" is playing.
        render.enabled = false;
        TrackEntry track = loadingAnimation.AnimationState.SetAnimation(0, "rc", false);
        track.Complete += (TrackEntry e) =>
        {
            loadingAnimation.AnimationState.SetAnimation(0, "xh", true);
            if (onFinish != null)
            {
                onFinish.Invoke();
            }
        };
        yield return null;
        render.enabled = true;
    }


    public void HideLoading(Action onFinish = null)
    {
        // onFinish runs only when "tc" completes, not when this method returns.
        TrackEntry track = loadingAnimation.AnimationState.SetAnimation(0, "tc", false);
        track.Complete += (TrackEntry a) =>
        {
            if (onFinish != null)
            {
                onFinish.Invoke();
            }
        };
    }

    public static void Remove()
    {
        if(_instance != null)
        {
            // Unity's null check treats a destroyed object as null, so a later Instance access
            // finds or loads a fresh one.
            Destroy(_instance.gameObject);
        }
    }
}
