/*
 * Two static helpers. delayCall tweens a throwaway local float from 0 to 1 over time with DOTween
 * and runs the action when the tween completes. GetNextNotifyTime returns the number of seconds
 * until a notification hour read from SDKInfo, then adds whole days from Notify_Delay.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Function
{
    public static void delayCall(Action action, float time)
    {
        float timer = 0;
        DOTween.To(() => timer, x => timer = x, 1, time).OnComplete(() =>
        {
            action();
        });
    }

    public static int GetNextNotifyTime()
    {
        TimeSpan diff = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        // Convert.ToInt64 rounds TotalDays to the nearest whole number instead of truncating it,
        // so after midday days already counts the next day.
        Int64 days = Convert.ToInt64(diff.TotalDays);
        Debug.Log(days);
        Int64 time = ((days * 24) + SDKInfo.Inst.Notify_TimeIn24Hour) * 60 * 60 - Convert.ToInt64(diff.TotalSeconds);
        if (time < 0) time += 60 * 60 * 24;
        Debug.Log(time / 60 / 60);
        time += (SDKInfo.Inst.Notify_Delay - Common_Expand.BoolToInt((time / 60 / 60 > 24 || SDKInfo.Inst.Notify_Delay > 0))) * 60 * 60 * 24;

        Debug.Log("通知剩余小时：" + (time / 60 / 60).ToString());
        return int.Parse(time.ToString());
    }

}
