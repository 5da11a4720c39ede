/*
 * On Start, shows the letter count followed by "letter=" and the reward that ScrollWordConfig
 * gives for that count.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollLetterRewardShow : MonoBehaviour
{
    public Text letterPreTxt;
    public Text rewardTxt;
    public int length;

	// Use this for initialization
	void Start () {
        letterPreTxt.text = length + "letter=";
        rewardTxt.text = "" + ScrollWordConfig.Instance.GetRewardByLetterLength(length);
    }
}
