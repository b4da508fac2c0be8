/*
 * Runs a night overlay on a set of UI images, timed in game-time updates until the market opens.
 * StartTransition counts those updates, shows the images and switches TimeController to night
 * update speed. Each UpdateGameTimeNightTransition call recomputes how far through the night the
 * clock is and sets colour and alpha from three curves built in Awake. When progress reaches 1 the
 * images are hidden and the transition stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class NightTransitionController : MonoBehaviour
{
    private bool isRunning;
    private int amountOfUpdatesThisNight;

    [SerializeField] private Image[] images;

    private Color color = new Color(0.1f, 0.2f, 1f, 1f);

    private static NightTransitionController instance;
    public static NightTransitionController Instance
    {
        get
        {
            return instance;
        }
    }

    private AnimationCurve saturationCurve;
    private AnimationCurve valueCurve;
    private AnimationCurve alphaCurve;

    private void Awake()
    {
        instance = this;

        Keyframe[] keyframes;

        #region saturation
        keyframes = new Keyframe[3];

        keyframes[0] = new Keyframe(0.0f / 2.0f, 0.4f);
        keyframes[1] = new Keyframe(1.0f / 2.0f, 0.5f);
        keyframes[2] = new Keyframe(2.0f / 2.0f, 0f);

        saturationCurve = new AnimationCurve(keyframes);
        #endregion

        #region value
        // Value dips to 0.7 at 0.6 of the night before rising to 1.
        keyframes[0] = new Keyframe(0.0f / 2.0f, 0.9f);
        keyframes[1] = new Keyframe(0.6f, 0.7f);
        keyframes[2] = new Keyframe(2.0f / 2.0f, 1f);

        valueCurve = new AnimationCurve(keyframes);
        #endregion

        #region alpha
        keyframes = new Keyframe[4];

        keyframes[0] = new Keyframe(0f, 0f);
        keyframes[1] = new Keyframe(0.1f, 1f);
        keyframes[2] = new Keyframe(0.9f, 1f);
        keyframes[3] = new Keyframe(1f, 0f);

        alphaCurve = new AnimationCurve(keyframes);
        #endregion
    }

    public void StartTransition(bool fromLoad)
    {
        isRunning = true;

        amountOfUpdatesThisNight = AmountOfUpdatesTillOpenMarket();
        if (fromLoad)
        {
            // After loading, the total is raised by 40 so progress starts partway: with 60 updates
            // left, t = (60 - 100) / (0 - 100) = 0.4.
            amountOfUpdatesThisNight += 40;
        }

        color = new Color(0.1f, 0.2f, 1f, 1f);
        Colorx.S(color, saturationCurve.Evaluate(0f), ref color);
        Colorx.B(color, valueCurve.Evaluate(0f), ref color);

        foreach (Image image in images)
        {
            image.color = color;
            image.enabled = true;
        }

        TimeController.Instance.SetRealTimeUpdateDuration(RealTimeUpdateDuration.Night);
    }
    public void UpdateGameTimeNightTransition()
    {
        if (!isRunning)
        {
            return;
        }

        // Progress runs from 0 when all counted updates remain to 1 when none do;
        // Mathf.InverseLerp clamps to that range.
        float t = Mathf.InverseLerp(amountOfUpdatesThisNight, 0f, AmountOfUpdatesTillOpenMarket());

        Colorx.S(color, saturationCurve.Evaluate(t), ref color);
        Colorx.B(color, valueCurve.Evaluate(t), ref color);
        color.a = alphaCurve.Evaluate(t);
        foreach (Image image in images)
        {
            image.color = color;
        }

        if (t == 1f)
        {
            foreach (Image image in images)
            {
                image.enabled = false;
            }
            isRunning = false;
        }
    }
    private int AmountOfUpdatesTillOpenMarket()
    {
        // For example, 22:00 with the market opening at 08:00 leaves 600 minutes; with a 10-minute
        // interval that is 60 updates, and integer division drops any remainder.
        return MinutesInTimeSpan(TimeTillOpenMarket()) / MinutesInTimeSpan(TimeController.Instance.UpdateInterval);
    }
    private int MinutesInTimeSpan(System.TimeSpan timeSpan)
    {
        // Only hours and minutes are counted, so days and seconds in the span are ignored.
        return timeSpan.Hours * 60 + timeSpan.Minutes;
    }
    private System.TimeSpan TimeTillOpenMarket()
    {
        if (TimeUpdater.Instance.OpenMarket >= TimeController.Instance.CurrentGameWorldTime.TimeOfDay)
        {
            return TimeUpdater.Instance.OpenMarket - TimeController.Instance.CurrentGameWorldTime.TimeOfDay;
        }
        return TimeUpdater.Instance.OpenMarket + new System.TimeSpan(24, 00, 00) - TimeController.Instance.CurrentGameWorldTime.TimeOfDay;
    }
}
