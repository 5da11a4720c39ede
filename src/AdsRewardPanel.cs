/*
 * Shows a reward popup for a gold amount; Claim plays a video ad, and its success callback flies
 * coins to goldPos then slides the panel out, while its failure callback just closes it. Both the
 * Instance getter and AsyPreLoad create the panel inactive from the same prefab path, so
 * ShowReward or Show must run before it appears. GameData.isAdsCalled, cleared in Claim and set in
 * DoFinishAds, lets only the first ad callback of each claim act.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AdsRewardPanel : MonoBehaviour
{
	private const string PATH = "Prefab/Canvas/AdsRewardPanel";
	public GameObject scaler;
	public Transform goldPos;
	public AnimationCurve goldFlyCure;
	public Text goldTxt;
    public int defaultGold = 50;
    private int _rewardGold;
	private static AdsRewardPanel _instance;
	public static AdsRewardPanel Instance
	{
		get
		{
			if (_instance == null)
			{
				// A panel already in the scene is reused before the prefab is loaded.
				_instance = FindObjectOfType<AdsRewardPanel>();
				if (_instance == null)
				{
					_instance = Instantiate<AdsRewardPanel>(Resources.Load<AdsRewardPanel>(PATH));
					_instance.gameObject.SetActive(false);
				}
			}
			return _instance;
		}
	}
	public static IEnumerator AsyPreLoad()
	{
		if (_instance == null)
		{
            bool wait = true;
            // The callback checks _instance again because the Instance getter may have created the
            // panel while the load was pending; wait is cleared either way so the coroutine ends.
            AsynResourceLoader.Instance.Load<AdsRewardPanel>(PATH, (obj) =>
            {
                if (_instance == null)
                {
                    _instance = Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });

            while (wait)
            {
                yield return null;
            }
		}
	}
	private void Awake()
	{
		GetComponent<Canvas>().worldCamera = Camera.main;
	}
	public void Show()
	{
        ShowReward(defaultGold);
	}
    public void ShowReward(int gold)
    {
        // ShowReward(80) puts 80 in both the label and _rewardGold, so Claim later flies the same
        // amount that was shown.
        _rewardGold = gold;
        goldTxt.text = (string.Empty + _rewardGold);
        gameObject.SetActive(true);
        UIMovement.GetInstance().UI_MyMoveIn(scaler);
    }
	public void Close()
	{
		MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
		UIEventSystem.EnableInput = false;
		UIMovement.GetInstance().UI_MyMoveOut(scaler);
		// Input stays off for 0.3 seconds while the move-out plays, then the object is hidden.
		Function.delayCall(()=> {
			UIEventSystem.EnableInput = true;
            gameObject.SetActive(false);
		}, 0.3f);
	}
	public void Claim()
	{
		MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        GameData.isAdsCalled = false;
        AdProviderCaptain.getInstance().ShowAds_Video(() => {
			DoFinishAds(true);
		}, () => {
			DoFinishAds(false);
		});
	}
    private void DoFinishAds(bool value)
    {
        // If both callbacks fire, or one fires twice, every call after the first returns here.
        if (GameData.isAdsCalled)
        {
          return;
        }
        else
        {
          GameData.isAdsCalled = true;
        }

		if (value)
		{
			UIEventSystem.EnableInput = false;
			// The panel only slides out once the coin flight's completion callback runs.
			UIFlyGoldUItil.CreateFlyCoins(false, goldPos, goldPos.position, _rewardGold, goldFlyCure,()=> {
				UIMovement.GetInstance().UI_MyMoveOut(scaler);
				Function.delayCall(()=>{
					UIEventSystem.EnableInput = true;
					gameObject.SetActive(false);
				}, 0.3f);
			}, 15);
		}
		else
		{
            Debug.Log("看广告失败！");
    		Close();
		}
	}
}
