using System.Drawing;
using Zaldaren.Drawing;

namespace Zaldaren.Windows.Forms.Metro;

public static class MetroColorExtensions
{
    private const float HoverPercent = 0.2f;
    private const float DownPercent = 0.2f;

    /// <summary>
    /// Hover moves the colour 20 percent toward white; Down moves it toward black by 20 percent
    /// unless another amount is given.
    /// </summary>
    public static Color Hover(this Color baseColor) => DrawingHelper.InterpolateColors(baseColor, Color.White, HoverPercent);

    public static Color Down(this Color baseColor, float downPercent = DownPercent) => DrawingHelper.InterpolateColors(baseColor, Color.Black, downPercent);

    /// <summary>
    /// The colour moved toward white by the given fraction (0 keeps it, 1 gives white).
    /// </summary>
    public static Color Brighten(this Color baseColor, float percent) => DrawingHelper.InterpolateColors(baseColor, Color.White, percent);
}
