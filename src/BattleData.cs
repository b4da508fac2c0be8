/*
 * Holds the settings of one battle (its length in days, the bet, the chosen stocks and a message)
 * and can write them out as readable text for logging.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BattleData
{
    [SerializeField] private int days;
    [SerializeField] private int bet = -1;

    [SerializeField]
    private List<string> stocks = new List<string>();

    [SerializeField] private string message = string.Empty;
    
    
    /// <summary>
    /// Replaces the field initializers, so a new instance always starts with 1 day, a bet of 50,
    /// three stock entries and a placeholder message.
    /// </summary>
    public BattleData()
    {
        days = 1;
        bet = 50;
        stocks = new List<string>{$"ff", $"go", $"tv"};
        message = "message";
    }
    
    public int Days => days;
    public int Bet => bet;
    public List<string> Stocks => stocks;
    public string Message => message;

    public override string ToString()
    {
        string information = Utilities.Stringify("Days", days);
        information += Utilities.Stringify("Bet", bet);
        information += Utilities.StringifyList("Stocks", stocks);
        information += Utilities.Stringify("Message", message);

        return information;
    }
}
