/*
 * Keeps three stacked Text layers (shadow, mid, top) showing the same string. A serializable color
 * set paints the layers either at once or through a DOTween fade.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PingCustomText : MonoBehaviour
{
	public Text shadowTxt;
	public Text midTxt;
	public Text topTxt;
	private string _text;

	public string text
	{ get { return _text; } }

	public void SetText(string str)
	{
		_text = str;
		shadowTxt.text = str;
		midTxt.text = str;
		topTxt.text = str;
	}
}

[System.Serializable]
public class PingCustomTextColor
{
	public Color shadowColor;
	public Color midColor;
	public Color topColor;

	public void Apply(PingCustomText pct )
	{
		pct.shadowTxt.color = shadowColor;
		pct.midTxt.color = midColor;
		pct.topTxt.color = topColor;
	}

	/// <summary>
	/// Each layer's running tweens are killed first, so a new fade replaces one in progress instead
	/// of competing with it.
	/// </summary>
	public void FadeApply(PingCustomText pct , float time = 0.2f)
	{
		
        pct.shadowTxt.DOKill();
        pct.shadowTxt.DOColor(shadowColor, time);
        pct.midTxt.DOKill();
        pct.midTxt.DOColor(midColor, time);
        pct.topTxt.DOKill();
        pct.topTxt.DOColor(topColor, time);
	}
}
