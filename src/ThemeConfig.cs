using UnityEngine;

[CreateAssetMenu(menuName = "WordCookie/Theme/ThemeConfig", fileName = "ThemeConfig")]
public class ThemeConfig : ScriptableObject {
	/// <summary>
	/// 格子类型
	/// </summary>
	[ThemesType]
	public int type;

	/// <summary>
	/// 别名
	/// </summary>
	[Header("主题别名，用于UI显示")]
	public string alias;

	/// <summary>
	/// 字母
	/// </summary>
	[Header("字母")]
	public SpriteConfig abc;

	/// <summary>
	/// 图片
	/// </summary>
	[Header("普通图片")]
	public SpriteConfig images;
}
