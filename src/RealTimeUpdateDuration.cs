/*
 * Holds a fixed set of real-time waits, in seconds, that the day loop spends on each game-time
 * step; the private constructor makes the shared static instances the only ones, so callers can
 * compare them by reference.
 */
using UnityEngine;

public class RealTimeUpdateDuration
{
  private float seconds;

  private RealTimeUpdateDuration(float seconds)
  {
    this.seconds = seconds;
  }

  public float Seconds
  {
    get { return seconds; }
  }

  public static RealTimeUpdateDuration Normal = new RealTimeUpdateDuration(4f);

  public static RealTimeUpdateDuration FastForward = new RealTimeUpdateDuration(0.02f);

  public static RealTimeUpdateDuration Paused = new RealTimeUpdateDuration(100000000f);

  public static RealTimeUpdateDuration Night = new RealTimeUpdateDuration(0.0002f);

  public static RealTimeUpdateDuration Intro = new RealTimeUpdateDuration(0.05f);

}
