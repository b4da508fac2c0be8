using System;

namespace ImageAnimation
{
  /// <summary>
  /// Animator wrap mode.
  /// </summary>
  [Serializable]
  public enum WrapMode
  {
    /// <summary>
    /// Being first, Once is the default value of WrapMode.
    /// </summary>
    Once,
    Loop,
    Forever,
    RandomLoop
  }
}
