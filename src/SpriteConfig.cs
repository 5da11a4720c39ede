/*
 * Looks up sprites by id without regard to case, by upper-casing both sides. In play mode the
 * first lookup builds a dictionary that later calls reuse. Outside play mode each call scans the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "WordCookie/Theme/SpriteConfig", fileName = "SpriteConfig")]
public class SpriteConfig : ScriptableObject {
	/// <summary>
	/// 获取图片
	/// </summary>
	public Sprite GetSprite(string id)
	{
		// A null id throws here, before any lookup.
		var cleanId = id.ToUpper();
		if (Application.isPlaying)
		{
			//初始化cache
			if (_map == null)
			{
				// Built once and never rebuilt, so later edits to sprites are not seen. Two ids
				// that match when upper-cased make Dictionary.Add throw.
				_map = new Dictionary<string, Sprite>();
				for (int i = 0; i < sprites.Count; i++)
				{
					var one = sprites[i];
					_map.Add(one.id.ToUpper(), one.sprite);
				}
			}
			Sprite result = null;
			if (_map.TryGetValue(cleanId, out result))
			{
				return result;
			}
		}
		else
		{
			//在编辑器模式中，没办法初始化cache，因为代码可能会在fewer外调用
			for (int i = 0; i < sprites.Count; i++)
			{
				var one = sprites[i];
				if (one.id.ToUpper() == cleanId)
				{
					return one.sprite;
				}
			}
		}
		return null;
	}

	[Header("sprites，ID忽略大小写")]
	public List<SpriteDomain> sprites = new List<SpriteDomain>();
	/// <summary>
	/// Lazily built upper-cased id to sprite cache; used only while playing.
	/// </summary>
	private Dictionary<string, Sprite> _map;
}

[System.Serializable]
public class SpriteDomain
{
	public string id;
	public Sprite sprite;
}
