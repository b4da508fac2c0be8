/*
 * Each game-time step enters through UpdateTime, which advances the day cycle, fires the game's
 * daily events when the time of day exactly equals their fixed times, runs the stock and trading
 * updates while the market is open, and then raises OnTimeUpdate for any listeners. The fixed
 * times also supply the market hours and the trading length to the stock simulation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Passes the game time on to the modules that need to know it, even tutorial
/// messages are being showed via sending in the time.
/// </summary>
public class TimeUpdater : MonoBehaviour
{
  public delegate void OnTimeUpdateDelegate(DateTime dateTime);

  public event OnTimeUpdateDelegate OnTimeUpdate;

  private bool debug;

  private static TimeUpdater instance;

  private TimeSpan dayBegin = new TimeSpan(0 , 0, 0); 

  private TimeSpan firstTutorial = new TimeSpan(5 , 0, 0);

  private TimeSpan openMarket = new TimeSpan(8 , 0, 0);

  private TimeSpan customersDepart = new TimeSpan(11 , 30 ,0);

  private TimeSpan closeMarket = new TimeSpan(16 , 0, 0);

  private TimeSpan dayEnd = new TimeSpan(23 , 55, 0);

  public static TimeUpdater Instance
  {
    get
    {
      return instance;
    }
  }

  private void Awake()
  {
    instance = this;
  }

  public void UpdateTime(DateTime dateTime)
  {
    DayCycleController.Instance.UpdateDayCycle();

    // Events need an exact match, so every fixed time must fall on the five-minute step grid from
    // midnight; 11:30 and 23:55 do.
    if (dateTime.TimeOfDay == dayBegin)
    {
      if (debug)
      {
        DebugTime("DayBegin", dateTime);
      }
      LittleTradersGame.Instance.DayBegin();
    }

    if (dateTime.TimeOfDay == firstTutorial)
    {
      if (debug)
      {
        DebugTime("FirstTutorial", dateTime);
      }
      LittleTradersGame.Instance.FirstTutorial();
    }

    // Open is exclusive and close inclusive: with five-minute steps, updates run from 08:05
    // through 16:00, 96 times a day, and at 16:00 the last update comes before CloseMarket.
    if (dateTime.TimeOfDay > openMarket && dateTime.TimeOfDay <= closeMarket)
    {
      if (debug)
      {
        DebugTime("TradingUpdate", dateTime);
      }
      StockSimulationController.Instance.SimulationUpdate();
      TradingSessionController.Instance.TradingUpdate();
    }

    if (dateTime.TimeOfDay == openMarket)
    {
      if (debug)
      {
        DebugTime("OpenMarket", dateTime);
      }
      LittleTradersGame.Instance.OpenMarket();
    }

    if (dateTime.TimeOfDay == customersDepart)
    {
      if (debug)
      {
        DebugTime("CustomersDepart", dateTime);
      }
      LittleTradersGame.Instance.CustomersDepart();
    }

    if (dateTime.TimeOfDay == closeMarket)
    {
      if (debug)
      {
        DebugTime("CloseMarket", dateTime);
      }
      LittleTradersGame.Instance.CloseMarket();
    }

    if (dateTime.TimeOfDay == dayEnd)
    {
      if (debug)
      {
        DebugTime("DayEnd", dateTime);
      }
      LittleTradersGame.Instance.DayEnd();
    }

    if (OnTimeUpdate != null)
    {
      OnTimeUpdate(dateTime);
    }
  }

  public bool IsItAllowedToStartCMBattles
  {
    get
    {
      // Both ends are included, so battles may start from 08:00 through 11:30.
      return TimeController.Instance.CurrentGameWorldTime.TimeOfDay >= openMarket && TimeController.Instance.CurrentGameWorldTime.TimeOfDay <= customersDepart;
    }
  }

  private void DebugTime(string label, DateTime dateTime)
  {
    Debug.Log(label + ": " + dateTime.ToString("t"));
  }

  public TimeSpan OpenMarket
  {
    get { return openMarket; }
  }

  public TimeSpan CloseMarket
  {
    get { return closeMarket; }
  }

  public TimeSpan TradingLength
  {
    // Only whole hours count, so minutes on the open or close time are dropped; 16 minus 8 gives 8
    // hours.
    get { return new TimeSpan(closeMarket.Hours - openMarket.Hours, 0, 0); }
  }
}
