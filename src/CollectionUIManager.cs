/*
 * The collection panel: each CollectionText item shows its chapter's picture, in full colour once
 * the chapter is finished. isCollection is set while it is open (Escape closes it).
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionUIManager : MonoBehaviour
{
    private static CollectionUIManager _instance;

    public static CollectionUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CollectionUIManager>();
                if (_instance == null)
                {
                    // The instantiated copy is deactivated, so the panel shows only when something
                    // enables it.
                    _instance = Instantiate(ResourceManager.LoadMono<CollectionUIManager>("Prefab/Canvas", "CollectionCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    public Color solvedColor = Color.white;
    /// <summary>
    /// Default dim tint for unfinished chapters: black at 127 of 255 alpha, about half transparent.
    /// </summary>
    public Color notSolvedColor = new Color32(0, 0, 0, 127);

    /// <summary>
    /// Only ever cleared in this class, by CloseButtonClick. Escape handling in Update depends on
    /// it being set while the panel is open.
    /// </summary>
    [HideInInspector]
    public bool isCollection = false;

    private GameObject _scaler;

    public GameObject Scaler
    {
        get
        {
            if (_scaler == null)
            {
                _scaler = transform.Find("Scaler").gameObject;
            }
            return _scaler;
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
        var data = GameData.Instance;
        // When GetLastLvValue is no greater than FinishLvValue, every chapter counts as finished.
        // Otherwise a chapter is finished only if it lies before solvedLevel's chapter; for
        // example, with ChapterIndex 2, items 0 and 1 get solvedColor and items 2 and up get
        // notSolvedColor.
        bool allFinished = data.GetLastLvValue() <= data.FinishLvValue;
        foreach (CollectionText item in Scaler.GetComponentsInChildren<CollectionText>())
        {
            // Items whose chapter index is past the loaded chapters keep their prefab sprite and
            // colour, and no out-of-range lookup is made.
            if (item.CharpterIndex >= data.runtimeChapters.Count)
            {
                continue;
            }
            var image = item.GetComponent<Image>();
            image.sprite = data.runtimeChapters[item.CharpterIndex].chapter.collectionImage;
            bool finished = allFinished || item.CharpterIndex < data.solvedLevel.ChapterIndex;
            image.color = finished ? solvedColor : notSolvedColor;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput && isCollection)
        {
            // Escape closes silently (no click sound), and only while input is enabled and the
            // panel is flagged open.
            CloseButtonClick(false);
        }
    }

    public void CloseButtonClick(bool playSound)
    {
        if (playSound)
        {
            MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        }
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
        Aux_BtnAni.grpOut("CollectionButton", null);
        isCollection = false;
        // The banner is hidden on close only when FloatingWindowBanner returns true.
        if (SDKBridge.GetInstance().FloatingWindowBanner())
        {
            AdProviderCaptain.getInstance().HideAds_Banner();
        }
    }
}
