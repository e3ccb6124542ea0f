/*
 * Link label that can force one colour on all its link states, and that draws its own text in the
 * theme's disabled colour when disabled. OnPaint hands off to the base class when the control is
 * enabled or in design mode. Otherwise it paints the background and draws the text inside the
 * padded client area.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Configuration;

namespace Zaldaren.Windows.Forms.Metro;

public sealed class MetroLinkButton : MetroLinkLabel
{
    public MetroLinkButton()
    {
        DisabledLinkColor = MetroTheme.ColorTable.ButtonTextDisabledColor;
    }

    private Color? singleLinkColor = null;

    public void SetSingleLinkColor(Color color)
    {
        singleLinkColor = color;
        // All five colour properties take the same value, so normal, hover, visited and active
        // states look identical.
        ResetColor(singleLinkColor.Value);
    }

    private void ResetColor(Color color)
    {
        ForeColor = color;
        ActiveLinkColor = color;
        VisitedLinkColor = color;
        HoverLinkColor = color;
        BaseLinkColor = color;
    }

    protected override void OnPaint(PaintEventArgs paintEventArgs)
    {
        if (Enabled || IDE.DesignMode)
        {
            base.OnPaint(paintEventArgs);
        }
        else
        {
            // Padding is removed before drawing. Example: a 100 by 30 client area with padding 2
            // on every side becomes (2, 2, 96, 26).
            Rectangle rect = DeflateRect(this.ClientRectangle, this.Padding);
            this.DrawBackground(paintEventArgs.Graphics, rect);
            this.DrawText(paintEventArgs.Graphics, rect, this.DisabledLinkColor);
        }
    }

    private void DrawBackground(Graphics graphics, Rectangle rect)
    {
        using (PaintEventArgs e = new PaintEventArgs(graphics, rect))
            this.InvokePaintBackground((Control)this, e);
    }

    private void DrawText(Graphics graphics, Rectangle rect, Color color)
    {
        MetroRendererTextOptions textOptions = new MetroRendererTextOptions();
        textOptions.ShowEllipsis = this.AutoEllipsis;
        textOptions.UseMnemonic = this.UseMnemonic;
        textOptions.ShowKeyboardCues = this.ShowKeyboardCues;
        // Disabled text stays on one line, while the ellipsis, mnemonic and keyboard-cue settings
        // follow the control's own.
        textOptions.WordWrap = false;
        TextFormatFlags textFormatFlags = MetroRenderer.CreateTextFormatFlags(this, this.TextAlign, textOptions);
        MetroRenderer.DrawText(graphics, this.Text, this.Font, rect, color, textFormatFlags);
    }


    private static Rectangle DeflateRect(Rectangle rect, Padding padding)
    {
        rect.X += padding.Left;
        rect.Y += padding.Top;
        rect.Width -= padding.Horizontal;
        rect.Height -= padding.Vertical;
        return rect;
    }
}
