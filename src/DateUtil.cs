using System;
using System.Globalization;

/// <summary>
/// Time stamps in milliseconds since 1970-01-01 UTC, and date strings that read back exactly.
/// </summary>
public static class DateUtil
{
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static long GetTimeStamp(DateTime time)
    {
        return (long)(time.ToUniversalTime() - Epoch).TotalMilliseconds;
    }

    public static DateTime ParseTimeStamp(long timeStamp)
    {
        return Epoch.AddMilliseconds(timeStamp).ToLocalTime();
    }

    public static bool IsSameDay(DateTime a, DateTime b)
    {
        return a.Year == b.Year && a.Month == b.Month && a.Day == b.Day;
    }

    public static string FormateDateTime(DateTime time)
    {
        return time.ToString("o", CultureInfo.InvariantCulture);
    }

    // An empty or unreadable string gives now.
    public static DateTime ParseDateTimeOrNow(string str)
    {
        DateTime time;
        if (!string.IsNullOrEmpty(str) && DateTime.TryParse(str, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out time))
        {
            return time;
        }
        return DateTime.Now;
    }
}
