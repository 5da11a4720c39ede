/*
 * Builds a row of letter tiles for a theme name inside contentRoot, each tile cloned from wordPre
 * and sized wordSize square, and reports clicks through onClick. HighLight shows or hides the
 * frame by changing only its alpha. Ticking debug in the inspector rebuilds the word once from
 * debugWord and debugTheme on the next Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThemeUIItemBtt : MonoBehaviour
{
	public System.Action<ThemeUIItemBtt> onClick;
	public RectTransform contentRoot;
	public ThemeUIItemWord wordPre;
	public Image frame;

	public float wordSize = 85;
	private List<GameObject> _nowABCs = new List<GameObject>();

	public bool debug;
	public string debugWord;
	[ThemesType]
	public int debugTheme;
	private int _themeType;
	public int ThemeType
	{
		get
		{
			return _themeType;
		}
	}
	private void Start()
	{
		wordPre.gameObject.SetActive(false);
	}
	public void SetWord(int themeType, string word)
	{
		_themeType = themeType;
		// Tiles from the previous call are destroyed first so repeated calls do not stack letters.
		for (int i = 0; i < _nowABCs.Count; i++)
		{
			Destroy(_nowABCs[i]);
		}
		_nowABCs.Clear();
		int length = word.Length;
		// With wordSize 85, "PIE" gives a content box of 255 by 85.
		float width = wordSize * length;
		contentRoot.sizeDelta = new Vector2(width, wordSize);
		for (int i = 0; i < length; i++)
		{
			string charAt = word.Substring(i, 1);
			ThemeUIItemWord itemWord = Instantiate<ThemeUIItemWord>(wordPre, contentRoot);
			RectTransform rt = (RectTransform)itemWord.transform;
			rt.sizeDelta = new Vector2(wordSize, wordSize);
			rt.localScale = Vector3.one;
			rt.anchoredPosition3D = Vector3.zero;
			// Each character is upper-cased before the theme's sprite lookup.
			itemWord.SetABC(themeType, charAt.ToUpper());
			itemWord.gameObject.SetActive(true);
			_nowABCs.Add(itemWord.gameObject);
		}
	}
	public void HighLight(bool value)
	{
		Color color = frame.color;
		if (value)
		{
			color.a = 1;
		}
		else
		{
			color.a = 0;
		}
		frame.color = color; 
	}
	private void Update()
	{
		if (debug)
		{
			debug = false;
			SetWord(debugTheme, debugWord);
		}
	}
	public void Click()
	{
		if (onClick != null)
		{
			onClick(this);
		}
	}
}
