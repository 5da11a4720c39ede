/*
 * Shows one day of the seven-day reward strip. Start fills in the day number, gold and ad
 * multiplier from the config row at index. Refresh runs on each enable and colours the cell as
 * passed, today or future by comparing index with GameData.runningDays % 7.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyDayBtt : MonoBehaviour
{
    public Text dayTitleTxt;
    public Text dayTxt;
    public Text goldTxt;
    public Text adsMulTxt;

    public Image bg;
    public Image coinImage;

    public CustomOutline goldOutLine;
    public GameObject solvedFlag;

    [Header("天数的序号")]
    public int index; //第几天

    public Color passedDayTxtColor = new Color32(199, 190, 180, 255);
    public Color nowDayTxtColor = new Color32(0, 0, 12, 255);
    public Color futureDayTxtColor = new Color32(209, 154, 90, 255);
    
    public Color passedDayBgColor = new Color32(253, 252, 229, 255);
    public Color nowDayBgColor = new Color32(28, 212, 234, 255);
    public Color futureDayBgColor = new Color32(255, 252, 171, 255);
    
    public Color normalGoldOutLineColor;
    public Color nowDayGoldOutLineColor;
    
    public Color passedDayAdsMulColor;
    public Color nowDayAdsMulColor;
    public Color futureDayAdsMulColor;

    /// <summary>
    /// The day number shows 1-based, so index 0 displays 1; index must be a valid row of
    /// dailyRewards.
    /// </summary>
    private void Start()
    {
        DailyRewardDomain domin = GameInitConfig.Instance.dailyRewards[index];
        dayTxt.text = $"{index + 1}";
        goldTxt.text = $"{domin.gold}";
        adsMulTxt.text = "x" + domin.adsMul;
    }

    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so the colours are set before the
    /// texts are filled.
    /// </summary>
    private void OnEnable()
    {
        Refresh();
    }

    /// <summary>
    /// With runningDays 10 the remainder is 3: cells 0 to 2 get the passed style and the solved
    /// flag, cell 3 gets the today style, and cells 4 to 6 get the future style. Only today uses
    /// the highlighted gold outline colour.
    /// </summary>
    public void Refresh()
    {
        int remainder = GameData.Instance.runningDays % 7;
        if (index < remainder)
        {
            solvedFlag.SetActive(true);
            dayTitleTxt.color = passedDayTxtColor;
            dayTxt.color = passedDayTxtColor;
            goldOutLine.effectColor = normalGoldOutLineColor;
            adsMulTxt.color = passedDayAdsMulColor;
            bg.color = passedDayBgColor;
        }
        else if (index == remainder)
        {
            solvedFlag.SetActive(false);
            dayTitleTxt.color = nowDayTxtColor;
            dayTxt.color = nowDayTxtColor;
            goldOutLine.effectColor = nowDayGoldOutLineColor;
            adsMulTxt.color = nowDayAdsMulColor;
            bg.color = nowDayBgColor;
        }
        else
        {
            solvedFlag.SetActive(false);
            dayTitleTxt.color = futureDayTxtColor;
            dayTxt.color = futureDayTxtColor;
            goldOutLine.effectColor = normalGoldOutLineColor;
            adsMulTxt.color = futureDayAdsMulColor;
            bg.color = futureDayBgColor;
        }
    }
}
