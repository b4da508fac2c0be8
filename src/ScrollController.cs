using OfficeWorld;
using UnityEngine;

/// <summary>
/// Scene singleton for the vertical scrolling of the office building. The floors are children of
/// content; a floor is scrolled to by bringing its position to content's anchor.
/// </summary>
public class ScrollController : MonoBehaviour
{
    [SerializeField]
    private RectTransform content;
    [SerializeField]
    private float initialScrollDuration = 1f;

    /// <summary>
    /// Whether the player may scroll the building by hand.
    /// </summary>
    private bool scrollingEnabled;

    public static ScrollController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The scroll when the title screen is left: to the player's highest floor, with scrolling off
    /// until the market opens (LittleTradersGame.OpenMarket enables it).
    /// </summary>
    public void InitialScroll()
    {
        ScrollTo(UserDataController.Instance.Data.Level, initialScrollDuration, false);
    }

    public void EnableScrolling(bool enable)
    {
        scrollingEnabled = enable;
    }

    /// <summary>
    /// Scrolls to the floor of this level over duration seconds, with scrolling by hand set to the
    /// flag from the start; EnterScrollToFloorAndStayExitRelease passes false for the flag and
    /// enables scrolling again itself on exit. A new call stops the running scroll.
    /// </summary>
    public void ScrollTo(int floorLevel, float duration, bool enableScrolling)
    {
        EnableScrolling(enableScrolling);

        float target = -FloorsController.Instance.Floors.Find(f => f.Level == floorLevel).GetComponent<RectTransform>().anchoredPosition.y;
        StopAllCoroutines();
        StartCoroutine(pTween.To(duration, content.anchoredPosition.y, target, y => content.anchoredPosition = new Vector2(content.anchoredPosition.x, y)));
    }
}
