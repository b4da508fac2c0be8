/*
 * Tints a set of UI images by time of day. The current game-world time becomes a fraction of the
 * day, which is looked up on saturation and value curves and applied to a fixed blue base colour.
 * Awake builds the curves and must run before UpdateDayCycle, which also needs
 * TimeController.Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayCycleController : MonoBehaviour
{
    [SerializeField] private Image[] images;

    private Color color = new Color(0.1f, 0.2f, 1f, 1f);

    private static DayCycleController instance;
    public static DayCycleController Instance
    {
        get
        {
            return instance;
        }
    }

    private AnimationCurve saturationCurve;
    private AnimationCurve valueCurve;

    private void Awake()
    {
        instance = this;

        Keyframe[] keyframes;

        #region saturation
        keyframes = new Keyframe[6];

        keyframes[0] = new Keyframe(0f, 0.4f);
        keyframes[1] = new Keyframe(0.17f, 0.5f);
        keyframes[2] = new Keyframe(0.34f, 0f);
        keyframes[3] = new Keyframe(0.66f, 0f);
        keyframes[4] = new Keyframe(0.83f, 0.5f);
        keyframes[5] = new Keyframe(1f, 0.4f);

        saturationCurve = new AnimationCurve(keyframes);
        #endregion

        #region value
        keyframes = new Keyframe[4];

        keyframes[0] = new Keyframe(0f, 0.7f);
        keyframes[1] = new Keyframe(0.34f, 1f);
        keyframes[2] = new Keyframe(0.66f, 1f);
        keyframes[3] = new Keyframe(1f, 0.7f);

        valueCurve = new AnimationCurve(keyframes);
        #endregion
    }

    public void UpdateDayCycle()
    {
        // Only hours and minutes count, so 06:00 gives 360 / 1440 = 0.25 and noon gives 0.5, where
        // the saturation curve sits at 0 and the value curve at 1.
        float t = (TimeController.Instance.CurrentGameWorldTime.TimeOfDay.Hours * 60 + TimeController.Instance.CurrentGameWorldTime.TimeOfDay.Minutes) / 1440f;

        // Starts from the same base colour on each call.
        color = new Color(0.1f, 0.2f, 1f, 1f);
        Colorx.S(color, saturationCurve.Evaluate(t), ref color);
        Colorx.B(color, valueCurve.Evaluate(t), ref color);

        foreach (Image image in images)
        {
            image.color = color;
        }
    }
}
