/*
 * Singleton panel that shows one guide entry, a sprite and its description text, then animates out
 * and hides on Close. Instance looks in the scene first, or else instantiates the prefab at PATH
 * from Resources and leaves it inactive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EventGuidPanel : MonoBehaviour {

    private const string PATH = "Prefab/Canvas/EventGuidPanel";
    private static EventGuidPanel _instance;

    public static EventGuidPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<EventGuidPanel>();
                if (_instance == null)
                {
                    _instance = Instantiate(Resources.Load<EventGuidPanel>(PATH));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }
    
    public GameObject scaler;
    public Image guidImg;
    public Text descriptionTxt;
    /// <summary>
    /// Inspector entries that ShowGuid selects by index.
    /// </summary>
    public EventGuidDomain[] guidSprites = new EventGuidDomain[3];


    void Awake()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    public void ShowGuid(int index)
    {
        // An index at or past the array end keeps the previous sprite and text, but the panel
        // still opens.
        if(index < guidSprites.Length)
        {
            guidImg.sprite = guidSprites[index].sprite;
            descriptionTxt.text = guidSprites[index].description;
        }
        gameObject.SetActive(true);
        UIMovement.GetInstance().UI_MyMoveIn(scaler);
    }

    public void Close()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        // Input stays off for the 0.3 second move-out, then the panel is deactivated.
        UIEventSystem.EnableInput = false;
        UIMovement.GetInstance().UI_MyMoveOut(scaler);
        Function.delayCall(() =>
        {
            UIEventSystem.EnableInput = true;
            gameObject.SetActive(false);
        }, 0.3f);
    }

    [Serializable]
    public class EventGuidDomain
    {
        public Sprite sprite;
        [TextArea]
        public string description;
    }

}
