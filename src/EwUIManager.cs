/*
 * Singleton canvas holding a two-page scroll view driven by a Scrollbar whose target value is 0 or
 * 1. Go and Back buttons or a released drag change the target, ChangeValue swaps the two indicator
 * sprites and enables only the button that can still move, and Update eases the scrollbar to the
 * target. Each enable hides the three buttons and reveals them one by one in random order, and the
 * first render after that resets the view to page 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class EwUIManager : MonoBehaviour {
    private static EwUIManager _instance;
    public static EwUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<EwUIManager>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<EwUIManager>("Prefab/Canvas", "EWCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    public static IEnumerator AsyPreLoad()
    {
        if (_instance == null)
        {
            bool wait = true;
            string path = "Prefab/Canvas/EWCanvas";
            AsynResourceLoader.Instance.Load<EwUIManager>(path, (obj) =>
            {
                if (_instance == null)
                {
                    _instance = Instantiate(obj);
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

    public GameObject root;
    public Scrollbar m_Scrollbar;
    private float mTargetValue = 0;//对应的条目下值
    private bool mNeedMove = false; // 是否进行吸附

    private float offsetValue = 0.2f;//上下滑动值
    private const float MOVE_SPEED = 1.0f; // 移动速度  
    private const float SMOOTH_TIME = 0.2f; // 减速时间 0:完全不平滑，需要较大的Force才能瞬间，匀速，终点减速 <1
    /// <summary>
    /// SmoothDamp velocity state, zeroed whenever a new snap starts.
    /// </summary>
    private float mMoveSpeed;

    /// <summary>
    /// ChangeValue reads indices 0 and 1, so at least two sprites are needed.
    /// </summary>
    public Sprite[] sprites;
    private GameObject DisImage1;
    private GameObject DisImage2;
    private GameObject GoButton;
    private GameObject BackButton;
    private GameObject CloseButton;

    private GameObject ClipImage;
    private GameObject HeadBgImage;
    private GameObject SettingsHeadBg;
    private GameObject ChildImage;
    private GameObject EwText;

    private List<GameObject> buttons = new List<GameObject>();
    /// <summary>
    /// Set by OnEnable and consumed by the next OnRenderObject call.
    /// </summary>
    private bool isFirst = false;
    void Awake() {
        if (_instance == null)
        {
            _instance = this;
            Initialize();
        }
    }
    void Initialize()
    {
        // Uses the second entry of Camera.allCameras, so at least two enabled cameras must exist
        // when this runs.
        GetComponent<Canvas>().worldCamera = Camera.allCameras[1];
        if (DisImage1 == null)
        {
            DisImage1 = root.transform.Find("DisImage1").gameObject;
        }
        if (DisImage2 == null)
        {
            DisImage2 = root.transform.Find("DisImage2").gameObject;
        }
        if (GoButton == null)
        {
            GoButton = root.transform.Find("GoButton").gameObject;
        }
        if (BackButton == null)
        {
            BackButton = root.transform.Find("BackButton").gameObject;
        }
        if (CloseButton == null)
        {
            CloseButton = root.transform.Find("CloseButton").gameObject;
        }
        if (ClipImage == null)
        {
            ClipImage = root.transform.Find("ClipImage").gameObject;
            // ClipImage and HeadBgImage are also registered with ThemesUIGamePlay's lists, and the
            // null checks keep a repeated call from registering them twice.
            ClipImage.GetComponent<Picture>().ExcuteThemes();
            ClipImage.GetComponent<Picture>().ExcutePosition();
            ThemesUIGamePlay.Instance.ClipImages.Add(ClipImage);
        }
        if (HeadBgImage == null)
        {
            HeadBgImage = root.transform.Find("HeadBgImage").gameObject;
            HeadBgImage.GetComponent<Picture>().ExcuteThemes();
            ThemesUIGamePlay.Instance.Images.Add(HeadBgImage);
        }
    }
    
    public void Show(bool value)
    {
        if (value)
        {
            UIMovement.GetInstance().UI_MyMoveIn(root);
        }
        else
        {
            UIMovement.GetInstance().UI_MyMoveOut(root);
        }
    }
    void OnEnable () {
        InitShow();
        isFirst = true;
    }
    void OnRenderObject()
    {
        if (isFirst)
        {
            m_Scrollbar.value = 0;
            ChangeValue();
            isFirst = false;
        }
    }
    public void ChangeValue()
    {
        // The target starts at 0 and only moves in steps of 1, so exact float comparison works
        // here; any other target leaves the sprites and buttons unchanged.
        if (mTargetValue == 0f)
        {
            DisImage1.GetComponent<Image>().sprite = sprites[0];
            DisImage2.GetComponent<Image>().sprite = sprites[1];
        }
        else if (mTargetValue == 1f)
        {
            DisImage1.GetComponent<Image>().sprite = sprites[1];
            DisImage2.GetComponent<Image>().sprite = sprites[0];
        }
        DisImage1.GetComponent<Image>().SetNativeSize();
        DisImage2.GetComponent<Image>().SetNativeSize();
        if (mTargetValue == 0f)
        {
            // At page 0 Back is dimmed to half-transparent black and its Button disabled, and page
            // 1 mirrors this for Go, which keeps button presses from moving the target outside 0
            // to 1.
            BackButton.transform.Find("BackImage").GetComponent<Image>().color = new Color32(0, 0, 0, 127);
            BackButton.GetComponent<Button>().enabled = false;
            GoButton.transform.Find("GoImage").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            GoButton.GetComponent<Button>().enabled = true;
        }   
        else if(mTargetValue == 1f)
        {
            GoButton.transform.Find("GoImage").GetComponent<Image>().color = new Color32(0, 0, 0, 127);
            GoButton.GetComponent<Button>().enabled = false;
            BackButton.transform.Find("BackImage").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            BackButton.GetComponent<Button>().enabled = true;
        }
    }

    public void InitShow()
    {
        mTargetValue = 0;
        buttons.Clear();
        buttons.Add(CloseButton);
        buttons.Add(GoButton);
        buttons.Add(BackButton);
        foreach (GameObject item in buttons)
        {
            item.SetActive(false);
        }
        StartCoroutine(RandomShowButton());
    }
    IEnumerator RandomShowButton()
    {
        while (buttons.Count > 0)
        {
            // Picks any remaining button, shows it, waits 0.1 seconds, then drops it from the
            // list; three buttons appear over about 0.3 seconds.
            int index = UnityEngine.Random.Range(0, buttons.Count);
            buttons[index].SetActive(true);
            yield return new WaitForSeconds(0.1f);
            buttons.RemoveAt(index);
        }
    }
    void Update()
    {
        // Escape closes the panel only while input is enabled and ExtraWordDao.IsFull() returns
        // true.
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput)
        {
            if (ExtraWordDao.IsFull())
            {
                CloseButtonClick(false);
            }
        }
        if (mNeedMove)
        {
            // Within 0.01 of the target the value is set exactly and snapping stops; otherwise
            // SmoothDamp eases it with a 0.2 second smoothing time.
            if (Mathf.Abs(m_Scrollbar.value - mTargetValue) < .01f)
            {
                m_Scrollbar.value = mTargetValue;
                mNeedMove = false;
            }
            else
            {
                m_Scrollbar.value = Mathf.SmoothDamp(m_Scrollbar.value, mTargetValue, ref mMoveSpeed, SMOOTH_TIME);
                if (mTargetValue == 0)
                {
                    // While moving, the onGui() collection of the button disabled at this end is
                    // cleared every frame.
                    BackButton.gameObject.onGui().Clear();
                }
                else if (mTargetValue == 1)
                {
                    GoButton.gameObject.onGui().Clear();
                }
            }
        }
    }

    public void GoButtonClick(bool forward)
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        mNeedMove = true;
        mMoveSpeed = 0;
        if (forward)
        {
            mTargetValue++;
        }
        else
        {
            mTargetValue--;
        }
        ChangeValue();
    }

    public void OnPointerDown()
    {
        // Stops snapping so the drag alone moves the scrollbar.
        mNeedMove = false;
    }

    public void OnPointerUp()
    {
        // A release more than offsetValue past the current page turns it: from page 0, a value of
        // 0.35 exceeds 0.2 and targets 1, while 0.15 snaps back to 0. Unity's Scrollbar keeps its
        // value within 0 to 1, so the target stays in that range.
        if (m_Scrollbar.value > mTargetValue + offsetValue)
        {
            mTargetValue ++;
        }
        else if (m_Scrollbar.value < mTargetValue - offsetValue)
        {
            mTargetValue --;
        }
        ChangeValue();
        mNeedMove = true;
        mMoveSpeed = 0;
    }


    public void CloseButtonClick(bool playSound)
    {
        if (playSound)
        {
            LevelSounds.Instance.PlayAudio("btn_click");
        }
        Aux_BtnAni.grpOut("HtpButton", null);
        Show(false);
    }
}
