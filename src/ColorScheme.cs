/*
 * Holds the palette as inspector-editable colours with code defaults and exposes them read-only.
 * Awake publishes the object as a static Instance, so other scripts can read the colours without a
 * scene reference. Instance is null until some ColorScheme has woken, and the last one to wake
 * replaces any earlier one.
 */
using UnityEngine;

/// <summary>
/// The colours shared by the trading UI and charts.
/// </summary>
public class ColorScheme : MonoBehaviour
{
    [SerializeField] private Color buy = new Color(0.2f, 0.65f, 0.25f, 1f);
    [SerializeField] private Color sell = new Color(0.85f, 0.2f, 0.2f, 1f);
    [SerializeField] private Color profit = new Color(0.45f, 0.8f, 0.4f, 1f);
    [SerializeField] private Color loss = new Color(0.95f, 0.45f, 0.4f, 1f);
    [SerializeField] private Color grid = new Color(0.8f, 0.8f, 0.8f, 1f);
    [SerializeField] private Color movingAverage = new Color(0.2f, 0.4f, 0.9f, 1f);
    [SerializeField] private Color rsi = new Color(0.6f, 0.3f, 0.8f, 1f);
    [SerializeField] private Color black = new Color(0f, 0f, 0f, 1f);
    [SerializeField] private Color white = new Color(1f, 1f, 1f, 1f);

    /// <summary>
    /// Set only in Awake and never cleared, so it still refers to a destroyed ColorScheme after its
    /// object goes away.
    /// </summary>
    public static ColorScheme Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public Color Buy
    {
        get { return buy; }
    }

    public Color Sell
    {
        get { return sell; }
    }

    public Color Profit
    {
        get { return profit; }
    }

    public Color Loss
    {
        get { return loss; }
    }

    public Color Grid
    {
        get { return grid; }
    }

    public Color MovingAverage
    {
        get { return movingAverage; }
    }

    public Color RSI
    {
        get { return rsi; }
    }

    public Color Black
    {
        get { return black; }
    }

    public Color White
    {
        get { return white; }
    }
}
