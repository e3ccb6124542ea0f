/*
 * Gives a button renderer the state of the control it draws: text, fonts, image with a disabled
 * ColorMatrix, and enabled, pressed and hot flags. It also supplies border settings and two calls,
 * one for text format flags and one for a border brush built from a GraphicsPath.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro
{
#nullable enable

    public interface IOutlineMetroButtonRendererControl
    {
        int BorderWidth { get; }
        bool ContentIgnoresBoundsX { get; }
        Font CustomFont { get; }
        ColorMatrix DisabledImageColorMatrix { get; }
        Color ForeColor { get; }
        Font Font { get; }
        Image Image { get; }
        bool IsEnabled { get; }
        bool IsPressed { get; }
        bool IsHot { get; }
        string Text { get; }
        bool UseBorder { get; }
        TextFormatFlags CreateTextFormatFlags();
        Brush GetBorderBrush(GraphicsPath path);
    }
}
