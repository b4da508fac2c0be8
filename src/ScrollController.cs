using System;
using UnityEngine;

/// <summary>
/// Scene singleton for the vertical scrolling of the office building.
/// </summary>
public class ScrollController : MonoBehaviour
{
    public static ScrollController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The scroll when the title screen is left.
    /// </summary>
    public void InitialScroll()
    {
        throw new NotImplementedException();
    }

    public void EnableScrolling(bool enable)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Scrolls to the floor of this level over duration seconds; EnterScrollToFloorAndStayExitRelease
    /// passes false for the flag and enables scrolling again itself on exit.
    /// </summary>
    public void ScrollTo(int floorLevel, float duration, bool enableScrolling)
    {
        throw new NotImplementedException();
    }
}
