/*
 * Shows a chapter-completion panel: each time it is shown it plays a sound, sets the chapter's
 * emblem sprite, replays two Spine effects on the emblem and reveals the three buttons one by one
 * in random order. Closing it, by button or Escape, flies a copy of the emblem onto the matching
 * chapter in ChapterUIPanel, slides the panel out and destroys it shortly after. The instance
 * comes from a scene lookup, a synchronous prefab load or AsyPreLoad, and ChapterIndex picks both
 * the emblem sprite and the flight target.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
/// <summary>
/// 类似于成就解锁界面
/// </summary>
public class ThemeClearUIManager : MonoBehaviour {
    private static ThemeClearUIManager _instance;
    /// <summary>
    /// Lazily resolves the panel: an existing scene instance wins; otherwise the prefab is
    /// instantiated, given a camera, and left inactive, so showing it is a separate step.
    /// </summary>
    public static ThemeClearUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = MonoBehaviour.FindObjectOfType<ThemeClearUIManager>();
                if (_instance == null)
                {
                    _instance = GameObject.Instantiate(ResourceManager.LoadMono<ThemeClearUIManager>("Prefab/Canvas", "ThemeClearCanvas"));
                    _instance.GetComponent<Canvas>().worldCamera = Camera.allCameras[1];
                    _instance.gameObject.SetActive(false);
                }
            }

            return _instance;
        }
    }
    /// <summary>
    /// Coroutine that loads the prefab asynchronously and yields every frame until the callback
    /// runs; it does nothing if an instance already exists.
    /// </summary>
    public static IEnumerator AsyPreLoad()
    {
        if (_instance == null) {
            bool wait = true;
            string path = "Prefab/Canvas/ThemeClearCanvas";
            AsynResourceLoader.Instance.Load<ThemeClearUIManager>(path,
                delegate(ThemeClearUIManager obj) {
                // Checked again because Instance or Awake may have set the singleton while the
                // load was pending; in that case the loaded prefab is not instantiated.
                if (_instance == null) {
                    _instance = GameObject.Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });

            while (wait) {
                yield return null;
            }
        }
    }
    void Awake() {
        // A later copy does not replace the registered instance, but it still initializes itself.
        if (_instance == null) {
            _instance = this;
        }

        this.Initialize();
    }
    	
    private GameObject fireAni;
    private GameObject LightAni;

    private GameObject CloseButton;
    private GameObject OkButton;
    private GameObject ShareButton;

    private GameObject ChildImage;
    /// <summary>
    /// 用来指定关卡集合物体显示的章节索引，直接在prefab上指定
    /// </summary>
    [HideInInspector]
    public int ChapterIndex;     

    [HideInInspector]
    public GameObject CollectionImage;
    public bool isThemesClear;//用来表示是否是主题通关

    public GameObject Scaler
    {
        get
        {
            if (scaler == null)
            {
                scaler = this.transform.Find("Scaler").gameObject;
            }
            return scaler;
        }
    }
    private GameObject scaler;
    private bool _hasInit = false;
    private List<GameObject> buttons = new List<GameObject>();//用来存储按钮
    /// <summary>
    /// Seconds for the emblem's scale and move tweens; the hint animation is destroyed after twice
    /// this.
    /// </summary>
    private float duration=1f;
    private void Initialize() {
        this.GetComponent<Canvas>().worldCamera = Camera.allCameras[1];

        if (scaler == null)
        {
            scaler = this.transform.Find("Scaler").gameObject;
        }
    }
    /// <summary>
    /// OnEnable runs before Start on the first activation and is skipped by the _hasInit check, so
    /// DoShow runs once here and then on each later re-enable.
    /// </summary>
    void Start() {
        DoShow();

        _hasInit = true;
    }
    void OnEnable() {
        //判断如果已经调用过Start方法则为显示窗口 
        if (!_hasInit) return;
        //更新界面显示数据
        DoShow();
    }
    private void DoShow() {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("achivement_got");
        //加载关卡集合物体
        if (CollectionImage == null)
        {
            CollectionImage = this.transform.Find("Scaler").Find("CollectionImage").gameObject;
        }
        //根据chapterIndex设置不同主题的Sprite

        if (ChapterIndex < MonoSingleton<GameData>.Instance.runtimeChapters.Count)
        {
            // Only indices past the end are guarded; when out of range, the emblem keeps whatever
            // sprite it already had.
            RuntimeChapterDomain chapter = MonoSingleton<GameData>.Instance.runtimeChapters[ChapterIndex];
            CollectionImage.GetComponent<Image>().sprite = chapter.chapter.collectionImage;
            CollectionImage.GetComponent<Image>().SetNativeSize();
            // Scale 2 matches the copy built in CollectionAni, so the flying emblem starts at the
            // same size.
            CollectionImage.GetComponent<Image>().transform.localScale = new Vector3(2, 2, 1);
        }

        // The effects are created only once and parented to the emblem; later shows just restart
        // their non-looping animations.
        if (fireAni == null) {
            fireAni = GameObject.Instantiate(ResourceManager.LoadObject("Prefab", "SectionFireAnimation") as GameObject);
            fireAni.transform.SetParent(CollectionImage.transform);
            fireAni.transform.localPosition = Vector3.zero;
            fireAni.transform.localScale = Vector3.one;
            fireAni.layer = LayerMask.NameToLayer("PausedUI");
        }
        fireAni.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationState.SetAnimation(0, "rc", false);

        if (LightAni == null)
        {
            LightAni = GameObject.Instantiate(ResourceManager.LoadObject("Prefab", "LightAnimation") as GameObject);
            LightAni.transform.SetParent(CollectionImage.transform);
            LightAni.transform.localPosition = Vector3.zero;
            LightAni.transform.localScale = Vector3.one;
            LightAni.layer = LayerMask.NameToLayer("PausedUI");
        }
        LightAni.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationState.SetAnimation(0, "BZ", false);
        if (scaler == null)
        {
            scaler = this.transform.Find("Scaler").gameObject;
        }
        if (CloseButton == null) {
            CloseButton = scaler.transform.Find("CloseButton").gameObject;
        }
        if (OkButton == null)
        {
            OkButton = scaler.transform.Find("OkButton").gameObject;
        }
        if (ShareButton == null)
        {
            ShareButton = scaler.transform.Find("ShareButton").gameObject;
        }
        CloseButton.SetActive(false);
        OkButton.SetActive(false);
        ShareButton.SetActive(false);
        // The list is emptied and refilled on every show, and emptied again by RandomShowButton.
        buttons.Clear();
        buttons.Add(CloseButton);
        buttons.Add(OkButton);
        buttons.Add(ShareButton);
        StartCoroutine(RandomShowButton());

    }
    void Update() {
        // Escape closes the panel only while isThemesClear is true; OnButtonClose clears it, so
        // repeated presses during the closing delay do nothing.
        if ((Input.GetKeyDown(KeyCode.Escape))
                && UIEventSystem.EnableInput && isThemesClear) {
            this.OnButtonClose();

        }
    }
    //随机打出按钮
    private IEnumerator RandomShowButton() {
        while (this.buttons.Count > 0)
        {
            // Example: with three buttons the index ranges over 0–2, then 0–1, then 0. The chosen
            // button stays in the list during the 0.1 s wait and is removed afterwards, so all
            // three appear within about 0.3 s.
            int index = UnityEngine.Random.Range(0, this.buttons.Count);
            this.buttons[index].SetActive(true);
            yield return new WaitForSeconds(0.1f);
            this.buttons.RemoveAt(index);

        }
    }
    public void OnButtonClose() {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");

        if (scaler == null)
        {
            scaler = this.transform.Find("Scaler").gameObject;
        }
        // The flying copy is parented to ChapterUIPanel, so it outlives this panel's destruction
        // below.
        CollectionAni();



        //隐藏场景ui
        ChapterUIPanel.Instance.autoRefresh = false;
        ChapterUIPanel.Instance.ShowSectionBttAni();

        isThemesClear = false;
        // Destruction is deferred by 0.3 so the move-out has time to play.
        UIMovement.GetInstance().UI_MyMoveOut(scaler);
        if (SDKBridge.GetInstance().FloatingWindowBanner()) {
            AdProviderCaptain.getInstance().HideAds_Banner();
        }
        Function.delayCall(() =>
        {
            Destroy(this.gameObject);
        }, 0.3f);
    }
    /// <summary>
    /// 动画效果。获取这个关卡集合物体，飞向章节按钮收集到的·章节集合物体上
    /// </summary>
    private void CollectionAni() {
        // Builds a separate emblem copy at this panel's emblem position, with a pooled fire
        // particle set to follow it.
        GameObject emblemCopy = GameObject.Instantiate(ResourceManager.LoadObject("Prefab", "CollectionImage") as GameObject);
        //根据chapterIndex设置不同主题的Sprite
        if (ChapterIndex < MonoSingleton<GameData>.Instance.runtimeChapters.Count)
        {
            RuntimeChapterDomain chapter = MonoSingleton<GameData>.Instance.runtimeChapters[ChapterIndex];
            emblemCopy.GetComponent<Image>().sprite = chapter.chapter.collectionImage;
        }
        emblemCopy.GetComponent<Image>().SetNativeSize();
        emblemCopy.transform.SetParent(ChapterUIPanel.Instance.transform);
        emblemCopy.GetComponent<Image>().transform.localScale = new Vector3(2, 2, 1);
        emblemCopy.GetComponent<Image>().GetComponent<RectTransform>().anchoredPosition = CollectionImage.GetComponent<RectTransform>().anchoredPosition;
        Transform particle = PoolMaster.GetInstance().SpawnItem(PoolType.PSFire, emblemCopy.transform.position, Quaternion.identity);
        PoolMaster.GetInstance().SetFollowTarget(particle, emblemCopy.transform);
        particle.localScale = new Vector3(2, 2, 1);
        particle.GetComponent<Renderer>().sortingOrder = 4;

        // The target position is read once, after ScrollToChapter, and the move tween does not
        // track it afterwards.
        this.delayCall(() =>
        {

            //将要飞行的物体，锁定在最新的章节界面对应关卡的位置
            ChapterUIPanel.Instance.ScrollToChapter(ChapterIndex);
            Transform target = ChapterUIPanel.Instance.NowChapters[ChapterIndex].head.collectImg.transform;
            emblemCopy.transform.DOScale(new Vector3(0.8f, 0.8f, 1), duration);
            emblemCopy.transform.DOMove(target.transform.position, duration).OnComplete(() =>
            {
                GameObject hintAni = GameObject.Instantiate(ResourceManager.LoadObject("Prefab", "HintAnimation") as GameObject);
                hintAni.transform.SetParent(target);
                hintAni.transform.localPosition = Vector3.zero;
                hintAni.transform.localScale = Vector3.one;
                hintAni.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationState.SetAnimation(0, "RC", false);
                Destroy(hintAni, duration * 2);

                ChapterUIPanel.Instance.NowChapters[ChapterIndex].head.PlayClearAni();


                // The savings-bank check uses GameData's ChapterIndex rather than this panel's
                // field; the icon animation is passed as the callback of PiggyActivateUI.Show.
                if (MonoSingleton<PiggyBankManager>.Instance.ShouldShowActivate(MonoSingleton<GameData>.Instance.ChapterIndex)) {
                    PiggyActivateUI.Instance.Show(() => {
                        CommonUIManager.Instance.PiggyBankIcon.ShowBttWithAni(true, null);
                    });
                    MonoSingleton<LevelSounds>.Instance.PlayAudio("achivement_got");
                }
                // The copy is destroyed only when the move completes, about one second after
                // closing began.
                Destroy(emblemCopy);
            });


        },0.01f);

    }
    public void ShareInfomation() {

        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        // Shares a full-screen rectangle through the same camera that this canvas renders with.
        SDKBridge.GetInstance().Share(Camera.allCameras[1], new Rect(0, 0, Screen.width, Screen.height));
    }

}
