/*
 * Holds the state of one timed trading challenge in a session: the player, the money terms, the
 * start and current dates, the chosen stock IDs, and how the other side finished. Its properties
 * read and write the fields directly with no checks. IsDone is the only value it computes, and it
 * uses the two dates and the length.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ActiveChallengeData
{
    private string sessionID;
    private string fullName;
    private int avatarID;

    private int lengthInDays;
    private int investment;
    private int goalLimit;
    private int goalFee;

    private DateTime startDate;
    private DateTime currentDate;

    private List<string> stockIDs;

    /// <summary>
    /// These are outcome fields for the other participant. They stay at false and 0 until set, and
    /// ToString does not print them.
    /// </summary>
    private bool otherDone;
    private int otherMadeMoney;

    /// <summary>
    /// The defaults mark an unfilled record: both text fields are "UNKNOWN", numbers are zero, both
    /// dates hold the local time at construction and the stock list is empty, so a fresh record can
    /// be printed at once.
    /// </summary>
    public ActiveChallengeData()
    {
        sessionID = "UNKNOWN";
        fullName = "UNKNOWN";
        avatarID = 0;

        lengthInDays = 0;
        investment = 0;
        goalLimit = 0;
        goalFee = 0;

        startDate = DateTime.Now;
        currentDate = DateTime.Now;

        stockIDs = new List<string>();
    }

    public string SessionID
    {
        get
        {
            return sessionID;
        }
        set
        {
            sessionID = value;
        }
    }

    public string FullName
    {
        get
        {
            return fullName;
        }
        set
        {
            fullName = value;
        }
    }

    public int AvatarID
    {
        get
        {
            return avatarID;
        }
        set
        {
            avatarID = value;
        }
    }

    public int LengthInDays
    {
        get
        {
            return lengthInDays;
        }
        set
        {
            lengthInDays = value;
        }
    }

    public int Investment
    {
        get
        {
            return investment;
        }
        set
        {
            investment = value;
        }
    }

    public int GoalLimit
    {
        get
        {
            return goalLimit;
        }
        set
        {
            goalLimit = value;
        }
    }

    public int GoalFee
    {
        get
        {
            return goalFee;
        }
        set
        {
            goalFee = value;
        }
    }

    public DateTime StartDate
    {
        get
        {
            return startDate;
        }
        set
        {
            startDate = value;
        }
    }

    public DateTime CurrentDate
    {
        get
        {
            return currentDate;
        }
        set
        {
            currentDate = value;
        }
    }

    /// <summary>
    /// The setter stores the given list itself, so later changes through either reference show in
    /// both. After setting null, ToString throws when it reads Count.
    /// </summary>
    public List<string> StockIDs
    {
        get
        {
            return stockIDs;
        }
        set
        {
            stockIDs = value;
        }
    }

    /// <summary>
    /// This counts whole and fractional days between the two dates. A start of 9:00 on day 1 and a
    /// current of 9:00 on day 3 give 2.0 days, so a length of 2 is done. With the default length of
    /// 0 it is done at once.
    /// </summary>
    public bool IsDone { get { return (currentDate - startDate).TotalDays >= lengthInDays; } }

    public bool OtherDone
    {
        get
        {
            return otherDone;
        }
        set
        {
            otherDone = value;
        }
    }

    public int OtherMadeMoney
    {
        get
        {
            return otherMadeMoney;
        }
        set
        {
            otherMadeMoney = value;
        }
    }

    public override string ToString()
    {
        string s = string.Empty;

        s += "\n";
        s += "SessionID: ";
        s += sessionID;
        s += "\n";
        s += "FullName: ";
        s += fullName;
        s += "\n";
        s += "AvatarID: ";
        s += avatarID;
        s += "\n";
        s += "LengthInDays: ";
        s += lengthInDays;
        s += "\n";
        s += "Investment: ";
        s += investment;
        s += "\n";
        s += "GoalLimit ";
        s += goalLimit;
        s += "\n";
        s += "GoalFee: ";
        s += goalFee;
        s += "\n";
        s += "StartDate: ";
        s += startDate;
        s += "\n";
        s += "CurrentDate: ";
        s += currentDate;
        s += "\n";
        // Only the number of stocks is printed, not their IDs.
        s += "StockIDs: ";
        s += stockIDs.Count;
        s += "\n";

        return s;
    }
}
