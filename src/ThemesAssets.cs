/*
 * ThemesInfos holds one theme's sprites as named fields, and ThemesAssets fetches them by field
 * name through reflection for the theme currently selected in GameData. Inst takes the component
 * straight off the Resources prefab without instantiating it, and throws if the prefab is missing.
 */
using UnityEngine;

[System.Serializable]
public class ThemesInfos
{
    public Sprite A;
	public Sprite B;
	public Sprite C;
	public Sprite D;
	public Sprite E;
	public Sprite F;
	public Sprite G;
	public Sprite H;
	public Sprite I;
	public Sprite J;
	public Sprite K;
	public Sprite L;
	public Sprite M;
	public Sprite N;
	public Sprite O;
	public Sprite P;
	public Sprite Q;
	public Sprite R;
	public Sprite S;
	public Sprite T;
	public Sprite U;
	public Sprite V;
	public Sprite W;
	public Sprite X;
	public Sprite Y;
	public Sprite Z;
	public Sprite I0;

	public Sprite Clear;//消除图
	public Sprite Clip;//夹子图
	public Sprite Flower;//云花图

	//主界面

	public Sprite HeadBg;

	public Sprite pie;//派素材
	public Sprite rollingPin;//擀面杖
}

public class ThemesAssets : MonoBehaviour
{
    private static ThemesAssets _inst;
    public static ThemesAssets Inst
	{
        get
        {
            if (_inst == null)
            {
                GameObject prefab = Resources.Load<GameObject>("ThemesAssets");
                if (prefab == null)
				{
                    throw new UnityException("no ThemesAssets pfb");
                }
                _inst = prefab.GetComponent<ThemesAssets>();
            }
            return _inst;
        }
    }

	public ThemesInfos[] _ThemesInfos;

	public Sprite GetSpriteFromName(string Name)
	{
		Sprite sprite=null;
		// The ThemesState value is cast to int and used as an index, so the order of _ThemesInfos
		// must follow the enum values.
		var theme = _ThemesInfos[(int)MonoSingleton<GameData>.Instance.Themes.ThemesState];
		// The exact name is tried first, then its upper-case form, so "a" resolves to field A; a
		// name that matches no field returns null.
		if(typeof(ThemesInfos).GetField(Name) != null)
		{
			sprite = typeof(ThemesInfos).GetField(Name).GetValue(theme) as Sprite;
		}
		else if(typeof(ThemesInfos).GetField(Name.ToUpper()) != null)
		{
			sprite = typeof(ThemesInfos).GetField(Name.ToUpper()).GetValue(theme) as Sprite;
		}
		return sprite;
	}

	/// <summary>
	/// Checks only that such a field exists, not that a sprite is assigned, and does not depend on
	/// the current theme.
	/// </summary>
	public bool HasSpriteOfName(string Name)
	{
		bool hasSprite = false;
		if(typeof(ThemesInfos).GetField(Name) != null)
		{
			hasSprite = true;
		}
		else if(typeof(ThemesInfos).GetField(Name.ToUpper()) != null)
		{
			hasSprite = true;
		}
		return hasSprite;
	}
}
