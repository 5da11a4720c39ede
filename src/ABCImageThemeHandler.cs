/*
 * Shows the current theme's sprite for the serialized key, then sets the width so the
 * RectTransform keeps that sprite's aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class ABCImageThemeHandler : AThemeHandler
{
	public Image Img
	{
		get
		{
			if (_image == null)
			{
				_image = GetComponent<Image>();
			}
			return _image;
		}
	}
	
	protected override void DoTheme()
	{
		Img.sprite = ThemeManager.NowTheme.abc.GetSprite(_abc);
		if (Img.sprite != null)
		{
			var rect = Img.sprite.rect;
			float ratio = rect.width / rect.height;
            
			var trans = transform as RectTransform;
			var size = trans.sizeDelta;
			// Height stays fixed, so a 200x100 sprite at height 50 gets width 100.
			size.x = size.y * ratio;
			trans.sizeDelta = size;
		}
	}

	public void SetAbc(string abc)
	{
		_abc = abc;
		DoTheme();
	}

	[SerializeField]
	private string _abc;
	private Image _image;
}
