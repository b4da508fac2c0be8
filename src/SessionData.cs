/*
 * Process-wide mutable settings that other classes read through static fields: scenario and
 * session identifiers, the date format, and the interval counts for indicators and graphs.
 */
using UnityEngine;

public static class SessionData {
    public static string challengeScenarioID = "1920USA";
    public static string challengeSessionID = "something should be there";

    public static string scenarioID = "1920USA";
    public static string sessionID = "something should be there";

    public static int persistNumberOfDays = 5;

    /// <summary>
    /// Util.ToLongValue formats dates with this, so changing it changes every derived seed value.
    /// </summary>
    public static string dateFormat = "yyyy-MM-dd HH:mm:ss";

    public static int movingAverageIntervals = 10;
    public static int rsiIntervals = 14;
    public static int numberOfCandleStickIntervals = 4;
    public static int numberOfDaysInGraph = 1;
    public static int marketDayLengthH = 8;
}
