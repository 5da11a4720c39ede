/*
 * Loads the last claimed date and runningDays from the same PlayerPrefs keys that DailyReward
 * writes. isShowDaily is true unless the stored date is today, so the zero defaults show the popup
 * on first run.
 */
using System;
using UnityEngine;

public class DailyManager : MonoSingleton<DailyManager>
{
    [HideInInspector] public int year;
    [HideInInspector] public int month;
    [HideInInspector] public int day;
    [HideInInspector] public int runningDays; //一共登陆的天数，这个值应该和login proto里面的相同

    protected override void Initialize()
    {
        year = PlayerPrefs.GetInt("year", 0);
        month = PlayerPrefs.GetInt("month", 0);
        day = PlayerPrefs.GetInt("day", 0);
        runningDays = PlayerPrefs.GetInt("runningDays", 0);
    }

    public bool isShowDaily()
    {
        return !(year == DateTime.Today.Year && month == DateTime.Today.Month && day == DateTime.Today.Day);
    }
}
