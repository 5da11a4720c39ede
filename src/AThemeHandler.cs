/*
 * Base for theme-aware components: Start applies the theme once and subscribes to theme changes,
 * while disabled the component unsubscribes, and on re-enable it reapplies only if the theme type
 * changed meanwhile.
 */
using DG.Tweening;
using UnityEngine;

public abstract class AThemeHandler : MonoBehaviour
{
	protected abstract void DoTheme();
	
	private void Start()
	{
		_hasInit = true;
		
		_themeType = ThemeManager.NowTheme.type;
		DoTheme();
		
		Listen(true);
	}

	private void Listen(bool value)
	{
		if (value)
		{
			// The flag stops the handler from being added twice.
			if (_hasListen == false)
			{
				_hasListen = true;
				ThemeManager.onThemeChangeEvent += OnThemeChange;
			}
		}
		else
		{
			if (_hasListen)
			{
				_hasListen = false;
				ThemeManager.onThemeChangeEvent -= OnThemeChange;
			}
		}
	}
	
	protected virtual void OnEnable()
	{
		// Before Start has run, Start itself does the first apply and subscription.
		if (_hasInit == false)
		{
			return ;
		}
		
		if (_themeType != ThemeManager.NowTheme.type)
		{
			_themeType = ThemeManager.NowTheme.type;
			DoTheme();
		}
		
		Listen(true);
	}

	protected virtual void OnDisable()
	{
		Listen(false);
	}

	private void OnThemeChange(int themeType)
	{
		if (_themeType != themeType)
		{
			_themeType = themeType;
			DoTheme();
		}
	}

	protected bool _hasInit;
	protected int _themeType;
	private bool _hasListen;
}
