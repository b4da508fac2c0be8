/*
 * Runs the game clock: a coroutine advances the shared game time by a fixed five-minute step,
 * passes each step to the time displays and to TimeUpdater, and waits a real-time duration that
 * sets the game speed. Pause and Resume swap that duration, and sessions tied to a battle get the
 * clock's time of day on the battle's own date.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeController : MonoBehaviour
{
  [SerializeField]
  private List<CurrentTimeO> currentTimeOs;

  private DateTime currentGameWorldTime;

  private DateTime currentTradingSessionStartTime;

  private TimeSpan updateInterval = new TimeSpan(0, 5, 0);

  private RealTimeUpdateDuration realTimeUpdateDuration;

  private float lastTime;

  private RealTimeUpdateDuration realTimeUpdateDurationToResumeTo;

  private static TimeController instance;

  public static TimeController Instance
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

  public IEnumerator DayLoop()
  {
    // Starts at midnight of the saved date, so the first step is the day's begin time.
    currentGameWorldTime = UserDataController.Instance.Data.DateTime.Date;
    realTimeUpdateDuration = RealTimeUpdateDuration.Intro;

    while (true)
    {
      foreach (var currentTimeO in currentTimeOs)
      {
        currentTimeO.UpdateTime(currentGameWorldTime);
      }

      TimeUpdater.Instance.UpdateTime(currentGameWorldTime);

      lastTime = Time.time;

      // The condition rereads the duration every frame, so a speed change cuts the current wait
      // short; because Time.time does not change within a frame, each step still takes at least
      // one frame, even at the Night duration.
      while (Time.time < lastTime + realTimeUpdateDuration.Seconds)
      {
        yield return null;
      }

      currentGameWorldTime += updateInterval;
    }
  }

  public void SetRealTimeUpdateDuration(RealTimeUpdateDuration realTimeUpdateDuration)
  {
    this.realTimeUpdateDuration = realTimeUpdateDuration;
  }

  public void Pause()
  {
    if (realTimeUpdateDuration != RealTimeUpdateDuration.Paused)
    {
      // The duration is remembered only when the clock is not already paused, so pausing twice
      // still resumes to the earlier speed.
      realTimeUpdateDurationToResumeTo = realTimeUpdateDuration;
    }

    SetRealTimeUpdateDuration(RealTimeUpdateDuration.Paused);
  }

  public void Resume()
  {
    SetRealTimeUpdateDuration(realTimeUpdateDurationToResumeTo);
  }

  public System.DateTime CurrentGameWorldTimeForSession(string sessionID)
  {

    TradiBattleResponseData tradiBattleResponseData = TradiBattlesController.Instance.TradiBattleResponseDatas.Find((x) => x.Seed == sessionID);
    if (tradiBattleResponseData != null)
    {
      // Days played are added to the battle's start date: three days played and a clock of 09:15
      // give the date three days later at 09:15.
      DateTime battleDate = tradiBattleResponseData.Date.AddDays(tradiBattleResponseData.DaysPlayed);
      return new System.DateTime(battleDate.Year, battleDate.Month, battleDate.Day,
      currentGameWorldTime.Hour, currentGameWorldTime.Minute, currentGameWorldTime.Second);
    }

    return currentGameWorldTime;
  }

  public DateTime CurrentGameWorldTime
  {
    get { return currentGameWorldTime; }

    set { currentGameWorldTime = value; }
  }

  public TimeSpan UpdateInterval
  {
    get { return updateInterval; }
  }

  public RealTimeUpdateDuration RealTimeUpdateDuration
  {
    get { return realTimeUpdateDuration; }
  }
}
