using System;

/// <summary>
/// The server's clock. Times in the game are Unix seconds (UTC); Sync stores how far the server's
/// clock is from this machine's, and every reading adds that offset to the local clock.
/// </summary>
public class SyncTime
{
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private static long m_Offset = 0;

    public static void Sync(long serverTime)
    {
        m_Offset = serverTime - LocalSeconds();
    }

    private static long LocalSeconds()
    {
        return (long)(DateTime.UtcNow - Epoch).TotalSeconds;
    }

    public static long GetSystemTimeLong()
    {
        return LocalSeconds() + m_Offset;
    }

    /// <summary>
    /// Server time now, in UTC.
    /// </summary>
    public static DateTime GetSystemTime()
    {
        return DateTime.UtcNow.AddSeconds(m_Offset);
    }

    /// <summary>
    /// Server time now, in this machine's time zone, for the clocks shown on screen.
    /// </summary>
    public static DateTime Now
    {
        get { return GetSystemTime().ToLocalTime(); }
    }

    public static long GetLoginServerTime()
    {
        return GetSystemTimeLong();
    }

    /// <summary>
    /// Time from now until the Unix time t; negative once t has passed.
    /// </summary>
    public static TimeSpan GetLeftTime(long t)
    {
        return Epoch.AddSeconds(t) - GetSystemTime();
    }

    /// <summary>
    /// Time until the given hour of today (server time); negative once that hour has passed.
    /// </summary>
    public static TimeSpan GetNowDayLeftTime(int hour)
    {
        DateTime now = GetSystemTime();
        return now.Date.AddHours(hour) - now;
    }

    /// <summary>
    /// Time until the next time the clock reaches the given hour: today if it is still ahead,
    /// otherwise tomorrow.
    /// </summary>
    public static TimeSpan GetHopeNextLeftTime(int hour)
    {
        TimeSpan left = GetNowDayLeftTime(hour);
        if (left.Ticks <= 0)
        {
            left = left.Add(TimeSpan.FromDays(1));
        }
        return left;
    }
}
