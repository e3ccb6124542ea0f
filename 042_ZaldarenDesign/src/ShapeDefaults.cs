/*
 * Holds fixed default sizes, frame widths and colours for highlights, click boxes, buttons, text
 * boxes, callouts and basic shapes. The values are read through static fields only.
 */
using System.Drawing;

namespace Zaldaren.Design;

public sealed class ShapeDefaults
{
    /// <summary>
    /// The private constructor prevents instances, because every member is static.
    /// </summary>
    private ShapeDefaults()
    {
    }

    public static readonly int HighlightFrameWidth = 2;

    public static readonly int HighlightWidth = 100;

    public static readonly int HighlightHeight = 100;

    public static readonly Color ClickBoxBackColor = Color.White;

    public static readonly Color ClickBoxFrameColor = Color.Gray;

    public static readonly int ClickBoxFrameWidth = 1;

    public static readonly int ClickBoxWidth = 100;

    public static readonly int ClickBoxHeight = 100;

    public static readonly int ButtonWidth = 108;

    public static readonly int ButtonHeight = 38;

    public static readonly Color TextBoxBackColor = Color.Transparent;

    public static readonly Color TextBoxFrameColor = Color.Black;

    /// <summary>
    /// A frame width of zero is the text box default, unlike the click box default of 1.
    /// </summary>
    public static readonly int TextBoxFrameWidth = 0;

    public static readonly int TextBoxWidth = 3;

    public static readonly int TextBoxHeight = 10;

    public static readonly int CalloutWidth = 150;

    public static readonly int CalloutHeight = 60;

    public static readonly int BasicWidth = 100;

    public static readonly int BasicHeight = 100;
}
