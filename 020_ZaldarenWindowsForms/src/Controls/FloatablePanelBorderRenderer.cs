using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Controls;

/// <summary>
/// Provides reusable border drawing logic for docking panels that need
/// to respect floating window state
/// </summary>
public static class FloatablePanelBorderRenderer
{
    /// <summary>
    /// Draws the left border with appropriate colors based on context
    /// </summary>
    public static void DrawLeftBorder(Graphics g, Control control, Rectangle bounds = default)
    {
        // A control inside a FloatingWindow gets no border. A control with no form is not treated
        // as floating.
        if (IsControlFloating(control)) 
            return;
        
        // The default, empty bounds means the whole client area, so an empty rectangle cannot be
        // passed to draw nothing.
        var rect = bounds.IsEmpty ? control.ClientRectangle : bounds;

        using (var penBorderLeft = new Pen(MetroTheme.ColorTable.TimelineDividerLineColor))
        {
            g.DrawLine(penBorderLeft, rect.TopLeft(), rect.BottomLeft());
        }

    }

    private static bool IsControlFloating(Control control)
    {
        return control.FindForm() is FloatingWindow;
    }
}
