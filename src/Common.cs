using UnityEngine;

/// <summary>
/// Members run from most to least happy, so their integer order follows that scale.
/// </summary>
public enum Emotion
{
  VeryHappy,
  Happy,
  Neutral,
  Sad,
  VerySad,
  Angry
}

public enum Direction
{
  Right,
  Left
}

public enum OptionType
{
  Music,
  Sound,
  Graph,
  Candlesticks,
  MovingAverage,
  RelavtiveStrengthIndex,
  Shorting
}

public struct OptionalMiddleStruct
{
  public string name;
  public Color color;
  public float drag;
}

public enum UnlockType // add new types at the end only !!!!! to avoid breaking references
{
  Item,
  Floor,
  Employee
}
