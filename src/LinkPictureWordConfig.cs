/*
 * Config for the picture-word mode, kept as a single shared instance. Instance loads it from
 * Resources on first use. AsyPreLoad is a coroutine that asks AsynResourceLoader for the same
 * asset and yields each frame until the loader's callback runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "WordCookie/LinkPictureWordConfig", fileName = "LinkPictureWordConfig")]
public class LinkPictureWordConfig : ScriptableObject {

	private const string ASSET_FOLDER_PATH = "LinkPictureWord";
	private const string ASSET_PATH = "Config/LinkPictureWordConfig";

	private static LinkPictureWordConfig _instance;
	public static LinkPictureWordConfig Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Resources.Load<LinkPictureWordConfig>(ASSET_PATH);
			}
			return _instance;
		}
	}

	/// <summary>
	/// The callback keeps any instance already set, for example by Instance during the wait. The
	/// loop ends only when the callback runs, so the coroutine finishes only after the loader
	/// replies.
	/// </summary>
	public static IEnumerator AsyPreLoad()
	{
		if (_instance == null)
		{
			bool wait = true;
			AsynResourceLoader.Instance.Load<LinkPictureWordConfig>(ASSET_PATH, (LinkPictureWordConfig obj) => 
			{
				if (_instance == null)
				{
					_instance = obj;
				}
				wait = false;
			});
			while (wait)
			{
				yield return null;
			}
		}
	}

	[Header("刷新时间间隔(小时)")]
	public float refreshInterval = 24;

	[Header("每次刷新后可以玩的次数")]
	public int countPerRefresh = 3;

	[Header("每个单词奖励的金币")]
	public int rewardPerWord = 2;

	/// <summary>
	/// One combination asset per word entry.
	/// </summary>
	public List<LinkPictureCombinationDomain> allWords = new List<LinkPictureCombinationDomain>();
}
