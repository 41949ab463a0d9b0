/*
 * Inspector attribute holding display settings: a palette color, a category, and spacing and line
 * sizes. Only the category is set by the constructor; the other public fields keep their defaults
 * unless set through named arguments where the attribute is applied.
 */
using UnityEngine;

public class ColorBackground : PropertyAttribute
{
    public enum MaterialColor
    {
        None,
        RED,
        PINK,
        PURPLE,
        DEEP_PURPLE,
        INDIGO,
        BLUE,
        LIGHT_BLUE,
        CYAN,
        TEAL,
        GREEN,
        LIGHT_GREEN,
        LIME,
        YELLOW,
        AMBER,
        ORANGE,
        DEEP_ORANGE,
        BROWN,
        GREY,
        BLUE_GREY,
    }

    public enum ColorType
    {
        None,
        DebugOnly,
        ModelDependent,
        GUI,
        Susla
    }

    public MaterialColor materialColor;
    public ColorType type;
    public float spaceHeight;

    public Color lineColor = Color.red;

    public float lineHeight;
    public float lineWidth;

    public ColorBackground(ColorType _type)
    {
        type = _type;
    }
}
