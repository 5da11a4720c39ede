/*
 * Builds the theme picker. Start sizes the background for the configured themes plus one extra
 * slot, stacks one ThemeUIItemBtt per theme from the top down, and places the coming-soon button
 * in the slot after them. Choosing an item moves the highlight to it, loads that theme through
 * ThemeManager, writes it to GameData and to PlayerPrefs, and has ThemesUIGamePlay re-skin the
 * level and its Spine animations. Show slides root in or out without deactivating the object.
 * Escape closes the picker only while isThemes is set and UIEventSystem allows input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThemesUIManager : MonoBehaviour
{
	private float initTop = 0;
	private float spacing = 0;
	private float initHeight = 300f;
	private float initOffsetY = 160f;
	private float btnHeight = 145f;
	private static ThemesUIManager _instance;
	public static ThemesUIManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<ThemesUIManager>();
				if (_instance == null)
				{
					_instance = Instantiate<ThemesUIManager>(ResourceManager.LoadMono<ThemesUIManager>("Prefab/Canvas", "ThemesCanvas"));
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
            string path = "Prefab/Canvas/ThemesCanvas";
            AsynResourceLoader.Instance.Load<ThemesUIManager>(path, (obj) =>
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
		
    private List<string> themesContents = new List<string>(); 

	public GameObject root;
	public RectTransform ThemesImage;
	public RectTransform ThemesHeadBg;
	public RectTransform ThemesTitleText;
    public RectTransform ShadowImage;
	public RectTransform ClipImage;
    public RectTransform HeadBgImage;
	public ThemeUIItemBtt itemBttPre;
	public GameObject comeSoonBtt;
    public bool isThemes = false;
	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
		Initialize();
	}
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
	private void Initialize()
	{
		// The scene needs at least two cameras, because the canvas uses the second one.
		GetComponent<Canvas>().worldCamera = Camera.allCameras[1];

        themesContents.Add("EASTER");
        themesContents.Add("CLASSIC");
        themesContents.Add("Coming soon");
	}
	private void Start()
	{
		itemBttPre.gameObject.SetActive(false);
		// The extra slot is for the coming-soon button.
		int themeCount = ThemeGroupConfig.Instance.themes.Count + 1;
		// With spacing 0 and two themes, themeCount is 3 and the height is 300 + 2 * 145 = 590.
		float height = initHeight + (themeCount - 1) * btnHeight + (themeCount - 1) * spacing;
		ThemesImage.GetComponent<RectTransform>().sizeDelta = new Vector2(678f, height);
        HeadBgImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(74f, height / 2.0f + 85);
		ThemesHeadBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector2(0f, height / 2.0f);
		ThemesTitleText.GetComponent<RectTransform>().anchoredPosition = new	Vector2(25f, height / 2.0f + 4);
        ShadowImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -height / 2.0f);
		// For a height of 590, initTop = 295 - 160 = 135, which is where the first item sits.
		initTop = height / 2.0f - initOffsetY;
		for (int i = 0; i < ThemeGroupConfig.Instance.themes.Count; i++)
		{
			ThemeConfig theme = ThemeGroupConfig.Instance.themes[i];
			CreateThemeItem(theme, i);
		}
		UpdateComeSoonBttPos(ThemeGroupConfig.Instance.themes.Count);
	}
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput && isThemes)
		{
			OnButtonClose();
		}
	}
	private void UpdateComeSoonBttPos(int index)
	{
		// The coming-soon button takes the slot after the last theme; with two themes it sits at
		// 135 - 2 * 145 = -155.
		float top = initTop - index * btnHeight - index * spacing;
		// It is moved under root so it uses the same coordinates as the theme items.
		comeSoonBtt.transform.SetParent(root.transform);
		comeSoonBtt.transform.localScale = Vector3.one;
		RectTransform rt = (RectTransform)comeSoonBtt.transform;
		rt.anchoredPosition3D = new Vector3(0, top, 0f);
	}
	private ThemeUIItemBtt _nowThemeBtt;
	private void CreateThemeItem(ThemeConfig theme, int index)
	{
		ThemeUIItemBtt itemBtt = Instantiate<ThemeUIItemBtt>(itemBttPre, root.transform);
		itemBtt.SetWord(theme.type, theme.alias);
		itemBtt.gameObject.SetActive(true);
		itemBtt.onClick = OnThemeItemSelect;
		//计算高度
		float top = initTop - index * btnHeight - index * spacing;
		RectTransform rt = (RectTransform)itemBtt.transform;
		rt.anchoredPosition3D = new Vector3(0, top, 0f);
		// The item whose config is ThemeManager.NowTheme starts highlighted and is remembered, so
		// the next selection can turn its highlight off.
		if (theme == ThemeManager.NowTheme)
		{
			itemBtt.HighLight(true);
			_nowThemeBtt = itemBtt;
		}
		else
		{
			itemBtt.HighLight(false);
		}
	}
	private void OnThemeItemSelect(ThemeUIItemBtt btt)
	{
		MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
		if (_nowThemeBtt != null)
		{
			_nowThemeBtt.HighLight(false);
		}
		_nowThemeBtt = btt;
		btt.HighLight(true);
		ThemeManager.LoadTheme(_nowThemeBtt.ThemeType);

        // The config's type is cast straight to ThemesState, and the name of that enum member is
        // what gets saved under "ThemesState".
        ThemesState state = (ThemesState)_nowThemeBtt.ThemeType;
        MonoSingleton<GameData>.Instance.Themes.ThemesState = state;
        PlayerPrefs.SetString("ThemesState", state.ToString());

        // GameData's state is set above because SwitchingThemes and SwitchingAniThemes read it.
        MonoSingleton<ThemesUIGamePlay>.Instance.SwitchingThemes();
		MonoSingleton<ThemesUIGamePlay>.Instance.SwitchingAniThemes();
	}

    public void OnButtonClose()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        Show(false);
        Aux_BtnAni.grpOut("ThemesState", null);
        isThemes = false;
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
}
