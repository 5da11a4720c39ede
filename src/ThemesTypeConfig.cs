/*
 * Holds the list of theme type names as a shared asset, loaded from Resources the first time
 * Instance is used.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主题格子类型
/// </summary>
[CreateAssetMenu(menuName = "WordCookie/Enum/ThemesTypeConfig", fileName = "ThemesTypeConfig")]
public class ThemesTypeConfig : ScriptableObject {

	private const string ASSET_NAME = "Config/Enum/ThemesTypeConfig";
	private static ThemesTypeConfig _instance;
	public static ThemesTypeConfig Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Resources.Load<ThemesTypeConfig>(ASSET_NAME);
			}
			return _instance;
		}
	}

	/// <summary>
	/// The list of type name strings, as set on the asset.
	/// </summary>
	public List<string> types;
}
