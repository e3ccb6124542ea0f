namespace Zaldaren.Drawing.Theme
{
    /// <summary>
    /// The drawing theme (colours, fonts, text styles) that slides and shapes are drawn with.
    /// </summary>
    public class DrawingTheme
    {
    }
}
