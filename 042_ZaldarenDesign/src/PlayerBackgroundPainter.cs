using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design;

/// <summary>
/// Paints the Zaldaren studio screen panels (slide, notes, and screen surfaces) themed like the player.
/// </summary>
public static class PlayerBackgroundPainter
{
    /// <summary>
    /// Cached across all callers; once set it is only replaced by
    /// RefreshNotesPanelColorFromPlayerProperties, so a project switch needs an explicit refresh.
    /// </summary>
    private static Color? notesPanelColor;

    /// <summary>
    /// Fills <paramref name="clientRectangle"/> with a publish theme's notes-panel color.
    /// </summary>
    public static void PaintNotesPanelBackground(Graphics g, Rectangle clientRectangle, Color? backgroundColor = null)
    {
        // Lazily loads the cache on first use when no explicit color is passed.
        if (backgroundColor == null && notesPanelColor == null)
        {
            RefreshNotesPanelColorFromPlayerProperties();
        }

        using var backgroundBrush = new SolidBrush(backgroundColor ?? notesPanelColor ?? MetroTheme.ColorTable.WindowColor);

        g.FillRectangle(backgroundBrush, clientRectangle);
    }

    /// <summary>
    /// Refreshes the cached notes-panel color from the active project's color scheme, falling back
    /// to the theme's window color when the color scheme defines none.
    /// </summary>
    public static void RefreshNotesPanelColorFromPlayerProperties()
    {
        var colorService = new PlayerBackgroundColorService(ProjectProvider.Current);
        notesPanelColor = colorService.NotesPanelColor;
    }

    /// <summary>
    /// Fills <paramref name="clientRectangle"/> with the project's slide background theme.
    /// </summary>
    public static void PaintSlideBackground(Graphics g, RectangleF clientRectangle)
    {
        // A new service is built on every paint, so slide colors always reflect the current
        // project's scheme without a refresh call.
        var (primaryColor, secondaryColor) = new PlayerBackgroundColorService(ProjectProvider.Current).SlideBackgroundColors;

        // Clearing first covers the whole surface, including any area outside clientRectangle that
        // the brush does not reach.
        g.Clear(primaryColor);

        using var backgroundBrush = secondaryColor.IsEmpty
            ? (Brush)new SolidBrush(primaryColor)
            : new LinearGradientBrush(clientRectangle, primaryColor, secondaryColor, LinearGradientMode.Vertical);

        g.FillRectangle(backgroundBrush, clientRectangle);
    }
}
