/*
 * A button that opens the collection panel and tints its background image while pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Collection : MonoBehaviour {

    GameObject CollectionBgImage;

	public void OnButtonClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        // Slides in the collection panel, sets collection mode, plays the button group animation,
        // and shows a small banner ad when the SDK asks for one.
        UIMovement.GetInstance().UI_MyMoveIn(CollectionUIManager.Instance.Scaler);
        CollectionUIManager.Instance.isCollection = true;
        Aux_BtnAni.grpIn("CollectionButton");
        if (SDKBridge.GetInstance().FloatingWindowBanner())
        {
            AdProviderCaptain.getInstance().ShowAds_SmallBanner();
        }
    }
    public void OnButtonDown()
    {
        // The child path is resolved once and then cached; a missing child throws here.
        if (CollectionBgImage == null)
        {
            CollectionBgImage = transform.Find("CollectionButton").Find("CollectionBgImage").gameObject;
        }
        CollectionBgImage.GetComponent<Image>().color = new Color32(200, 200, 200, 255);
    }

    //鼠标弹起
    public void OnButtonUp()
    {
        if (CollectionBgImage == null)
        {
            CollectionBgImage = transform.Find("CollectionButton").Find("CollectionBgImage").gameObject;
        }
        CollectionBgImage.GetComponent<Image>().color = Color.white;

    }
}
