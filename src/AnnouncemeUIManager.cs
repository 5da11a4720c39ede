/*
 * Shows a notice panel whose text, set in Start, includes the cooldown value
 * SDKInfo.Inst.FiveLevelCoinRewordCD. Closing it sets GameData.isFiveLevelStart, stores today's
 * date under "fiveLevelTimeStamp" and calls CreateGameLevel.Instance.FiveLevelsTimeSet before the
 * panel animates out and is destroyed. Show also shows or hides a small banner ad when SDKBridge's
 * FloatingWindowBanner returns true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnnouncemeUIManager : MonoBehaviour
{
    [SerializeField]
    private Text _textContent;
	private static AnnouncemeUIManager _instance;
	public static AnnouncemeUIManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<AnnouncemeUIManager>();
				if (_instance == null)
				{
					_instance = Instantiate<AnnouncemeUIManager>(ResourceManager.LoadMono<AnnouncemeUIManager>("Prefab/Canvas", "AnnouncemeCanvas"));
					_instance.gameObject.SetActive(false);
				}
			}
			return _instance;
		}
	}
	public static IEnumerator AsyPreLoad()
	{
        // The coroutine waits one frame before it checks _instance.
        yield return null;
		if (_instance == null)
		{

            bool wait = true;
            string path = "Prefab/Canvas/AnnouncemeCanvas";
            AsynResourceLoader.Instance.Load<AnnouncemeUIManager>(path, (obj) =>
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
		// Only the first panel to wake registers itself.
		if (_instance == null)
		{
			_instance = this;
		}
	}
	private GameObject scaler;
	private GameObject Scaler
	{
		get
		{
			if (scaler == null)
			{
				// Found by child name on first use; with no child named "Scaler" this throws.
				scaler = transform.Find("Scaler").gameObject;
			}
			return scaler;
		}
	}
    private void Start()
    {
        _textContent.text = "Complete 5 NEW levels in " + SDKInfo.Inst.FiveLevelCoinRewordCD + "min to get an award of GOLD*2";
    }
	public void CloseButtonClick()
	{
		MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        MonoSingleton<GameData>.Instance.isFiveLevelStart = true;
        PlayerPrefs.SetInt("fiveLevelTimeStamp", GameData.GetTodaysDate());
        CreateGameLevel.Instance.FiveLevelsTimeSet();
		Show(false);
    }
    public void Show(bool value)
	{
		if (value)
		{
            if(SDKBridge.GetInstance().FloatingWindowBanner()){
              AdProviderCaptain.getInstance().ShowAds_SmallBanner();
            }
			UIMovement.GetInstance().UI_MyMoveIn(Scaler);
		}
		else
		{
			UIMovement.GetInstance().UI_MyMoveOut(Scaler);
            if(SDKBridge.GetInstance().FloatingWindowBanner()){
              AdProviderCaptain.getInstance().HideAds_Banner();
            }
			Function.delayCall(()=> {
				// The panel is destroyed rather than hidden, so a later Instance access sees
				// _instance as null and loads the prefab again.
				Destroy(gameObject);
			}, 0.3f);
		}
	}
}
