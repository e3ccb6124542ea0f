using System.Drawing;

namespace Zaldaren.Model.Text;

public static class MutableBoxedStyleExtensions
{
    /// <summary>
    /// The back and fore colors of the box of a variable that is not valid where it is used.
    /// </summary>
    public static Color BoxedErrorBackColor { get; } = Color.FromArgb(255, 235, 235);

    public static Color BoxedErrorForeColor { get; } = Color.FromArgb(200, 0, 0);

    /// <summary>
    /// Marks the style as the box of a variable: a valid value gets the dark back, a variable that
    /// does not exist a dashed border.
    /// </summary>
    public static void SetBoxedStyle(this IMutableBoxedStyle style, string variableName, bool isValid = true, bool exists = true)
    {
        style.VariableName = variableName;
        style.BoxedStyle = (isValid ? BoxedStyle.DarkBack : BoxedStyle.None) | (exists ? BoxedStyle.None : BoxedStyle.Dash);
    }

    /// <summary>
    /// Drops the variable and its box, leaving the other formatting.
    /// </summary>
    public static void ClearBoxedStyle(this IMutableBoxedStyle style)
    {
        style.VariableName = null;
        style.BoxedStyle = null;
        style.BoxedLightColor = null;
        style.BoxedDarkColor = null;
    }
}
