/*
 * Config for the ping-word mode: refresh interval, plays per refresh and gold per word. It is
 * loaded from Resources the first time Instance is used, or earlier through the AsyPreLoad
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "WordCookie/PingWordConfig", fileName = "PingWordConfig")]
public class PingWordConfig : ScriptableObject {

	private const string ASSET_PATH = "Config/PingWordConfig";

	private static PingWordConfig _instance;
	public static PingWordConfig Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Resources.Load<PingWordConfig>(ASSET_PATH);
			}
			return _instance;
		}
	}

	/// <summary>
	/// Yields every frame until AsynResourceLoader calls back; an instance that is already loaded
	/// wins over the loaded object.
	/// </summary>
	public static IEnumerator AsyPreLoad()
	{
		if (_instance == null)
		{
			bool wait = true;
			AsynResourceLoader.Instance.Load<PingWordConfig>(ASSET_PATH, (PingWordConfig obj) =>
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
	public int rewardPerWord = 10;
}
