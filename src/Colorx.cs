using UnityEngine;

/// <summary>
/// Sets the saturation or brightness (HSV value) of a colour, keeping its hue and alpha. Hue is
/// lost once saturation or brightness is 0, so callers start again from a base colour.
/// </summary>
public static class Colorx
{
    public static void S(Color color, float saturation, ref Color result)
    {
        float h, s, v;
        ToHSV(color, out h, out s, out v);
        result = FromHSV(h, saturation, v, color.a);
    }

    public static void B(Color color, float brightness, ref Color result)
    {
        float h, s, v;
        ToHSV(color, out h, out s, out v);
        result = FromHSV(h, s, brightness, color.a);
    }

    /// <summary>
    /// h, s and v all run from 0 to 1.
    /// </summary>
    private static void ToHSV(Color color, out float h, out float s, out float v)
    {
        float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
        float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
        float delta = max - min;

        v = max;
        s = max > 0f ? delta / max : 0f;

        if (delta == 0f)
        {
            h = 0f;
        }
        else if (max == color.r)
        {
            h = (color.g - color.b) / delta;
        }
        else if (max == color.g)
        {
            h = 2f + (color.b - color.r) / delta;
        }
        else
        {
            h = 4f + (color.r - color.g) / delta;
        }

        h /= 6f;
        if (h < 0f)
        {
            h += 1f;
        }
    }

    private static Color FromHSV(float h, float s, float v, float a)
    {
        float sector = h * 6f;
        int i = Mathf.FloorToInt(sector) % 6;
        float f = sector - Mathf.FloorToInt(sector);
        float p = v * (1f - s);
        float q = v * (1f - s * f);
        float t = v * (1f - s * (1f - f));

        switch (i)
        {
            case 0: return new Color(v, t, p, a);
            case 1: return new Color(q, v, p, a);
            case 2: return new Color(p, v, t, a);
            case 3: return new Color(p, q, v, a);
            case 4: return new Color(t, p, v, a);
            default: return new Color(v, p, q, a);
        }
    }
}
