using System;

public static class Utils
{
    private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Milliseconds since the Unix epoch, as JavaScript counts time.
    /// </summary>
    public static long GetJSMillisFromDateTime(DateTime dateTime)
    {
        return (long)(dateTime.ToUniversalTime() - EPOCH).TotalMilliseconds;
    }

    public static DateTime GetDateTimeFromJSMillis(long millis)
    {
        return EPOCH.AddMilliseconds(millis);
    }
}
