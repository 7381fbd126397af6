/*
 * Holds a pair of Unity colors, both set together by the constructor.
 */
using UnityEngine;

public class LableColor
{
    public Color color1;
    public Color color2;

    public LableColor(Color c1, Color c2)
    {
        color1 = c1;
        color2 = c2;
    }
}
