/*
 * Turns dates and strings into long seed values. The string sums add each character's UTF-16 code,
 * so they depend on which characters occur, not on their order.
 */
using UnityEngine;
using System;

public class Util {

    /// <summary>
    /// Whole seconds since the Unix epoch, truncated; the DateTime's Kind is not taken into
    /// account.
    /// </summary>
    public static long DateTimeToTimeStamp(DateTime timePoint) {
        return (long)timePoint.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
    }

    /// <summary>
    /// For example, "ab" gives 97 + 98 = 195, as does "ba"; an empty string gives 0.
    /// </summary>
    public static long StringToLongValue(string str) {
        long value = 0;
        foreach (char c in str.ToCharArray()) {
            value += c;
        }
        return value;
    }

    public static long StringToLongValue(string dateString, string remainderString, int modifier) {
        long dateValue = 0;
        foreach (char c in dateString.ToCharArray()) {
            dateValue += c;
        }
        long remainderValue = 0;
        foreach (char c in remainderString.ToCharArray()) {
            remainderValue += c;
        }

        // This equals (dateValue + remainderValue) * modifier, so a character moved from one string to the
        // other leaves the result unchanged.
        return (dateValue * modifier) + (remainderValue * modifier);
    }

    public static long ToLongValue(string sessionID, string stockID, DateTime date) {
        // The date is formatted with SessionData.dateFormat before its characters are summed.
        return StringToLongValue(date.ToString(SessionData.dateFormat), sessionID + stockID, 100);
    }

    public static long ToLongValue(string sessionID, DateTime date) {
        return StringToLongValue(date.ToString(SessionData.dateFormat), sessionID, 100);
    }
}
