using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of the candles in the market simulator test scene; keeps every candle added, by sample
/// index.
/// </summary>
public class TestCandleStick : MonoBehaviour
{
    /// <summary>
    /// One candle: the price at the start and end of its interval and the highest and lowest price
    /// within it.
    /// </summary>
    private struct Candle
    {
        public int Index;
        public float Opening;
        public float Closing;
        public float Max;
        public float Min;
    }

    private List<Candle> candles = new List<Candle>();

    /// <summary>
    /// Index is the sample index, the candle's x position. Candles of several stocks may share an
    /// index; each is kept.
    /// </summary>
    public void AddCandle(int index, float opening, float closing, float max, float min)
    {
        candles.Add(new Candle() { Index = index, Opening = opening, Closing = closing, Max = max, Min = min });
        Debug.Log("Candle " + index + ": opening " + opening + ", closing " + closing + ", max " + max + ", min " + min);
    }
}
