using System;
using System.Collections.Generic;

/// <summary>
/// Stores a DateTime as a list of ints, which Unity's serializer and the cloud data can hold:
/// year, month, day, hour, minute, second and millisecond.
/// </summary>
public static class DateTimeIntListConverter
{
    /// <summary>
    /// Gives seven ints; DateTime.MinValue gives 1, 1, 1, 0, 0, 0, 0.
    /// </summary>
    public static List<int> ToIntList(this DateTime dateTime)
    {
        return new List<int>() { dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond };
    }

    /// <summary>
    /// Reads six or seven ints; a seventh is the millisecond. 1, 1, 1, 0, 0, 0 is DateTime.MinValue.
    /// </summary>
    public static DateTime ToDateTime(this List<int> list)
    {
        int millisecond = list.Count > 6 ? list[6] : 0;
        return new DateTime(list[0], list[1], list[2], list[3], list[4], list[5], millisecond);
    }
}
