/*
 * Drives a four-page how-to-play panel whose page position is a Scrollbar value of 0, 0.3333,
 * 0.6666 or 1. Swipes (OnPointerDown, OnPointerUp) and the next/back buttons (GoButtonClick) only
 * change the target value mTargetValue. Update then eases the scrollbar toward that target, and
 * ChangeValue keeps the four indicator dots and the button states in step with it. Enabling the
 * panel resets it to the first page and reveals the three buttons one by one in random order. A
 * single instance is shared through Instance, which can be created on demand or preloaded by the
 * AsyPreLoad coroutine.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HtpUIManager : MonoBehaviour
{
    static HtpUIManager _instance;
    public GameObject root;
    public Scrollbar m_Scrollbar;

    /// <summary>
    /// Returns the cached instance if there is one, otherwise any instance already in the scene.
    /// Failing both, it makes a fresh copy of the HtpCanvas prefab, which starts inactive so it is
    /// not shown until asked.
    /// </summary>
    public static HtpUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<HtpUIManager>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<HtpUIManager>("Prefab/Canvas", "HtpCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }



    /// <summary>
    /// Coroutine that loads the panel prefab asynchronously and yields every frame until the
    /// loader's callback has run. It does nothing if an instance already exists.
    /// </summary>
    public static IEnumerator AsyPreLoad()
    {

        if (_instance == null)
        {
            bool wait = true;
            string path = "Prefab/Canvas/HtpCanvas";
            AsynResourceLoader.Instance.Load(path,delegate (HtpUIManager obj)
            {
                // The instance may have been created through Instance while the load was pending,
                // so only the first one is kept.
                if (_instance == null)
                {
                    _instance = Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
                return;
            });
            while (wait) yield return null;
        }
    }

    /// <summary>
    /// Only the first panel to wake becomes the shared instance and resolves its child references;
    /// later copies keep those fields unset.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            Initialize();
        }
    }
    private GameObject scaler;
    public GameObject Scaler
    {
        get
        {
            return scaler;
        }
    }
    void Initialize()
    {
        // Needs at least two cameras in the scene, because the canvas renders through the second
        // entry of Camera.allCameras.
        GetComponent<Canvas>().worldCamera = Camera.allCameras[1];
        if (scaler == null)
        {
            scaler = transform.Find("Scaler").gameObject;
        }
        if (DisImage1 == null)
        {
            DisImage1 = Scaler.transform.Find("DisImage1").gameObject;
        }
        if (DisImage2 == null)
        {
            DisImage2 = Scaler.transform.Find("DisImage2").gameObject;
        }
        if (DisImage3 == null)
        {
            DisImage3 = Scaler.transform.Find("DisImage3").gameObject;
        }
        if (DisImage4 == null)
        {
            DisImage4 = Scaler.transform.Find("DisImage4").gameObject;
        }
        if (GoButton == null)
        {
            GoButton = Scaler.transform.Find("GoButton").gameObject;
        }
        if (BackButton == null)
        {
            BackButton = Scaler.transform.Find("BackButton").gameObject;
        }
        if (CloseButton == null)
        {
            CloseButton = Scaler.transform.Find("CloseButton").gameObject;
        }
        // The clip image and the title background are themed once when found. They are then
        // registered with ThemesUIGamePlay so that later theme changes reach them too.
        if (ClipImage == null)
        {
            ClipImage = Scaler.transform.Find("ClipImage").gameObject;
            ClipImage.GetComponent<Picture>().ExcuteThemes();
            ClipImage.GetComponent<Picture>().ExcutePosition();
            MonoSingleton<ThemesUIGamePlay>.Instance.ClipImages.Add(ClipImage);
        }
        if (HeadBgImage == null)
        {
            HeadBgImage = Scaler.transform.Find("HeadBgImage").gameObject;
            HeadBgImage.GetComponent<Picture>().ExcuteThemes();
            MonoSingleton<ThemesUIGamePlay>.Instance.Images.Add(HeadBgImage);
        }
        if (HtpText == null)
        {
            HtpText = Scaler.transform.Find("Text").gameObject;
        }
    }



    /// <summary>
    /// Setting isFirst defers the scrollbar reset to the next OnRenderObject call instead of doing
    /// it here.
    /// </summary>
    void OnEnable()
    {
        InitShow();
        isFirst = true;
    }
    void OnRenderObject()
    {
        if (isFirst == true)
        {
            m_Scrollbar.value = 0;
            ChangeValue();
            isFirst = false;
        }
    }
    /// <summary>
    /// Puts the three buttons into the reveal queue, hidden; RandomShowButton empties the queue
    /// again.
    /// </summary>
    public void InitShow()
    {
        mTargetValue = 0;
        buttons.Clear();
        buttons.Add(CloseButton);
        buttons.Add(GoButton);
        buttons.Add(BackButton);
        foreach (GameObject go in buttons)
        {
            go.SetActive(false);
        }
        StartCoroutine(RandomShowButton());
    }
    /// <summary>
    /// Dead zone for swipes: the scrollbar must be released more than 0.05 past the current target
    /// to change page.
    /// </summary>
    private float offsetValue = 0.05f;
    private bool mNeedMove;
    private float mTargetValue;
    private const float MOVE_SPEED = 1f;
    private const float SMOOTH_TIME = 0.2f;
    /// <summary>
    /// Velocity carried between SmoothDamp calls. It is reset to 0 whenever a new move starts, so
    /// earlier motion does not carry over.
    /// </summary>
    private float mMoveSpeed;
    /// <summary>
    /// Indicator sprites: index 0 marks the current page and index 1 marks the other pages.
    /// </summary>
    public Sprite[] sprites;
    private GameObject DisImage1;
    private GameObject DisImage2;
    private GameObject DisImage3;
    private GameObject DisImage4;
    private GameObject GoButton;
    private GameObject BackButton;
    private GameObject CloseButton;
    private List<GameObject> buttons = new List<GameObject>();
    private bool isFirst;
    /// <summary>
    /// Gates the Escape key; CloseButtonClick clears it.
    /// </summary>
    public bool isHtp = false;
    /// <summary>
    /// 剪切纸片
    /// </summary>
    private GameObject ClipImage;
    /// <summary>
    /// 标题第一页背景
    /// </summary>
    private GameObject HeadBgImage;

    /// <summary>
    /// 倒数第二页背景图
    /// </summary>
    private GameObject SettingsHeadBg;
    private GameObject ChildImage;
    /// <summary>
    /// 玩法文字
    /// </summary>
    private GameObject HtpText;
    void Update()
    {
        // Escape closes the panel without the click sound.
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput && isHtp == true)
        {
            CloseButtonClick(false);
        }

        if (mNeedMove)
        {
            // Within 0.01 of the target, the scrollbar snaps exactly to it and the move ends,
            // since SmoothDamp only approaches the target.
            if (Mathf.Abs(m_Scrollbar.value - mTargetValue) < 0.01f)
            {
                m_Scrollbar.value = mTargetValue;
                mNeedMove = false;
            }
            else
            {
                m_Scrollbar.value = Mathf.SmoothDamp(m_Scrollbar.value, mTargetValue, ref mMoveSpeed, SMOOTH_TIME);
                // While heading to the first page, the Common_Expand.onGui entry of BackButton is
                // cleared; while heading to the last page, that of GoButton is cleared.
                if (mTargetValue >= 0 && mTargetValue < 0.333f)
                {
                    Common_Expand.onGui(BackButton.gameObject).Clear();
                }
                else if (mTargetValue > 0.999f)
                {
                    Common_Expand.onGui(GoButton.gameObject).Clear();
                }
            }
        }
    }
    /// <summary>
    /// Stops the easing so the drag controls the scrollbar directly.
    /// </summary>
    public void OnPointerDown()
    {
        mNeedMove = false;
    }
    /// <summary>
    /// Chooses the page to snap to on release. Example: with target 0.3333, a release at 0.45 is
    /// beyond 0.3833, so the target becomes 0.6666. A release at 0.30 stays inside the dead zone,
    /// and the panel returns to 0.3333. A long drag still advances only one page, and a release
    /// exactly at an end snaps to that end.
    /// </summary>
    public void OnPointerUp()
    {
        if (m_Scrollbar.value > mTargetValue + offsetValue)
        {
            mTargetValue += 0.3333f;
        }
        else if (m_Scrollbar.value == 0)
        {
            mTargetValue = 0;
        }
        else if (m_Scrollbar.value == 1)
        {
            mTargetValue = 1;
        }
        else if (m_Scrollbar.value < mTargetValue - offsetValue)
        {
            mTargetValue -= 0.3333f;
        }
        Debug.Log(mTargetValue.ToString());
        ChangeValue();
        mNeedMove = true;
        mMoveSpeed = 0;
    }
    /// <summary>
    /// forward true moves to the next page and false to the previous one, clamped to 0 and 1. Example:
    /// going forward from 0.6666 gives 0.9999, which is at least 0.999 and becomes 1. Going back
    /// from 1 gives 0.6667, the third page.
    /// </summary>
    public void GoButtonClick(bool forward)
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        mNeedMove = true;
        mMoveSpeed = 0;
        if (forward)
        {
            mTargetValue += 0.3333f;
            if (mTargetValue >= 0.999f)
            {
                mTargetValue = 1;
            }
        }
        else
        {
            mTargetValue -= 0.3333f;
            if (mTargetValue <= 0)
            {
                mTargetValue = 0;
            }
        }
        ChangeValue();
    }
    /// <summary>
    /// Maps the target to a page by bands: below 0.333 is page one, below 0.666 page two, below
    /// 0.999 page three, and above 0.999 page four. The dot for that page gets sprites[0].
    /// </summary>
    public void ChangeValue()
    {

        if (mTargetValue >= 0 && mTargetValue < 0.333f)
        {
            DisImage1.GetComponent<Image>().sprite = sprites[0];
            DisImage2.GetComponent<Image>().sprite = sprites[1];
            DisImage3.GetComponent<Image>().sprite = sprites[1];
            DisImage4.GetComponent<Image>().sprite = sprites[1];

        }
        else if (mTargetValue >= 0.333f && mTargetValue < 0.666f)
        {
            DisImage1.GetComponent<Image>().sprite = sprites[1];
            DisImage2.GetComponent<Image>().sprite = sprites[0];
            DisImage3.GetComponent<Image>().sprite = sprites[1];
            DisImage4.GetComponent<Image>().sprite = sprites[1];
        }
        else if (mTargetValue >= 0.666f && mTargetValue < 0.999f)
        {
            DisImage1.GetComponent<Image>().sprite = sprites[1];
            DisImage2.GetComponent<Image>().sprite = sprites[1];
            DisImage3.GetComponent<Image>().sprite = sprites[0];
            DisImage4.GetComponent<Image>().sprite = sprites[1];
        }
        else if (mTargetValue > 0.999f)
        {
            DisImage1.GetComponent<Image>().sprite = sprites[1];
            DisImage2.GetComponent<Image>().sprite = sprites[1];
            DisImage3.GetComponent<Image>().sprite = sprites[1];
            DisImage4.GetComponent<Image>().sprite = sprites[0];
        }
        // Resizes each dot to its new sprite, because the two sprites can differ in size.
        DisImage1.GetComponent<Image>().SetNativeSize();
        DisImage2.GetComponent<Image>().SetNativeSize();
        DisImage3.GetComponent<Image>().SetNativeSize();
        DisImage4.GetComponent<Image>().SetNativeSize();


        // On the first page Back is dimmed to translucent black and disabled. On the last page Go
        // is dimmed and disabled. In between, both are restored.
        if (mTargetValue >= 0 && mTargetValue < 0.333f)
        {
            BackButton.transform.Find("BackImage").GetComponent<Image>().color = new Color32(0, 0, 0, 127);
            BackButton.GetComponent<Button>().enabled = false;
            GoButton.transform.Find("GoImage").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            GoButton.GetComponent<Button>().enabled = true;
        }
        else if (mTargetValue > 0.999f)
        {
            GoButton.transform.Find("GoImage").GetComponent<Image>().color = new Color32(0, 0, 0, 127);
            GoButton.GetComponent<Button>().enabled = false;
        }
        else
        {
            GoButton.transform.Find("GoImage").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            BackButton.transform.Find("BackImage").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            GoButton.GetComponent<Button>().enabled = true;
            BackButton.GetComponent<Button>().enabled = true;
        }
    }
    /// <summary>
    /// Shows one random remaining button every 0.1 seconds and removes it from the queue after the
    /// wait, until the queue is empty.
    /// </summary>
    private IEnumerator RandomShowButton()
    {

        while (buttons.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, buttons.Count);
            buttons[index].SetActive(true);
            yield return new WaitForSeconds(0.1f);
            buttons.RemoveAt(index);

        }
    }
    /// <summary>
    /// playSound true plays the click sound, and the Escape path passes false. Slides the Scaler
    /// content out and plays the HtpButton group-out animation.
    /// </summary>
    public void CloseButtonClick(bool playSound)
    {
        if (playSound)
        {
            MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        }
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
        Aux_BtnAni.grpOut("HtpButton", null);
        isHtp = false;
    }
    /// <summary>
    /// Slides root in when value is true and out otherwise.
    /// </summary>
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
}
