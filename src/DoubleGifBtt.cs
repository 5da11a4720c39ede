/*
 * At start, labels timeTxt with FiveLevelCoinRewordCD followed by "min".
 */
using UnityEngine;
using UnityEngine.UI;

public class DoubleGifBtt : MonoBehaviour {

    public Text timeTxt;
	
	
    void Start()
    {
        timeTxt.text = SDKInfo.Inst.FiveLevelCoinRewordCD + "min";
    }
	
}
