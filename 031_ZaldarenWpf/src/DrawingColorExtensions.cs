using System.Windows.Media;

namespace Zaldaren.Wpf;

/// <summary>
/// WPF forms of the WinForms (System.Drawing) colours that the themes hold, and back.
/// </summary>
public static class DrawingColorExtensions
{
    public static Color ToWpfColor(this System.Drawing.Color color)
    {
        return Color.FromArgb(color.A, color.R, color.G, color.B);
    }

    public static System.Drawing.Color ToColor(this Color color)
    {
        return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
    }

    public static Brush MakeFrozenBrush(this System.Drawing.Color color)
    {
        return color.ToWpfColor().MakeFrozenBrush();
    }
}
