/*
 * The daily VIP gift shown on the start screen: a valid VIP claims vipGoldPerDay gold once a
 * day, and the claim time is stored so the gift waits for the next day.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VipRewardPanel : MonoBehaviour
{
    private static VipRewardPanel _instance;

    public static VipRewardPanel Instance
    {
        get
        {
            // The lookup matches VipBuyPanel.Instance: an active panel in the scene is used first.
            // Otherwise an inactive copy of the VipRewardCanvas prefab is made, and it is cached
            // afterward.
            if (_instance == null)
            {
                _instance = FindObjectOfType<VipRewardPanel>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<VipRewardPanel>("Prefab/Canvas", "VipRewardCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    public Text goldText;

    private GameObject _scaler;

    public GameObject Scaler
    {
        get
        {
            // Found on first use and kept; a missing child named Scaler makes the getter throw.
            if (_scaler == null)
            {
                _scaler = transform.Find("Scaler").gameObject;
            }
            return _scaler;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    public void Show()
    {
        // This shows the configured amount without checking HasVipReward; the check happens only
        // when claiming.
        goldText.text = "+" + GameInitConfig.Instance.vipGoldPerDay;
        UIMovement.GetInstance().UI_MyMoveIn(Scaler);
    }

    public void OnClaimButtonClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        var data = GameData.Instance;
        // When HasVipReward is false, no time is stored and no gold is added, but the panel still
        // closes.
        if (data.HasVipReward())
        {
            // The claim time, a DateUtil stamp of local time, is saved before the gold is added.
            // The amount is read from the config again here, not taken from goldText.
            data.SetRewardVipTime(DateUtil.GetTimeStamp(DateTime.Now));
            data.AddGold(GameInitConfig.Instance.vipGoldPerDay);
            MonoSingleton<LevelSounds>.Instance.PlayAudio("gold_got");
        }
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
    }
}
