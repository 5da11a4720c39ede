/*
 * Shows the timer in custom text: the minutes and seconds from the base class become two
 * GetTimeShowStr parts joined by " : ", and color changes use the normal or warning palettes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PingTimerBar : BaseTimerBar
{
    public PingCustomText timeTxt;
    public PingCustomTextColor normalColor , warnColor;

    protected override void SetText(int minute, int second)
    {
        timeTxt.SetText(GetTimeShowStr(minute)  + " : " + GetTimeShowStr(second));
    }

    protected override void ShowNormalColor(float time)
    {
        // A non-positive time applies the normal colors instantly; warning colors always fade.
        if (time <= 0)
        {
            normalColor.Apply(timeTxt);
        }
        else
        {
            normalColor.FadeApply(timeTxt, time);
        }
    }

    protected override void ShowWarnColor(float time)
    {
        warnColor.FadeApply(timeTxt, time);
    }
}
