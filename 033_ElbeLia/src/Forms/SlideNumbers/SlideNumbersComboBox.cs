/*
 * Combo box that draws entries flagged invalid in an error style: a dashed, rounded highlight
 * sized to the description text, with the text in the error fore color, both in the drop-down list
 * and for the closed box's selected item. Valid entries, entries that are not
 * SlideNumbersComboBoxItem and index -1 go to the base painting.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Model.Text;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.SlideNumbers;

internal sealed class SlideNumbersComboBox : MetroComboBox
{
    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        // e.Index is -1 when there is no item to draw, so it is tested before Items is indexed.
        if (e.Index > -1 && Items[e.Index] is SlideNumbersComboBoxItem comboBoxItem && comboBoxItem.IsValid == false)
        {
            Rectangle textBounds = GetItemDescriptionRectangle(e);

            // Background and highlight are composed off-screen and rendered together; the text is
            // drawn afterwards straight onto e.Graphics so it lies on top of the rendered buffer.
            using (BufferedGraphics bufferedGraphics = BufferedGraphicsManager.Current.Allocate(e.Graphics, e.Bounds))
            {
                PaintItemBackGround(new DrawItemEventArgs(bufferedGraphics.Graphics, e.Font, e.Bounds, e.Index, e.State));
                PaintInvalidItemBackground(bufferedGraphics.Graphics, comboBoxItem.Description, textBounds);
                bufferedGraphics.Render();
            }

            PaintInvalidItemText(e.Graphics, comboBoxItem.Description, textBounds);
            return;
        }

        base.OnDrawItem(e);
    }

    protected override void PaintDefaultItemCore(Graphics graphics, Rectangle bounds)
    {
        if (SelectedItem is SlideNumbersComboBoxItem comboItem && comboItem.IsValid == false)
        {
            PaintInvalidItemBackground(graphics, comboItem.Description, TextRectangle);
            PaintInvalidItemText(graphics, comboItem.Description, TextRectangle);
            return;
        }

        base.PaintDefaultItemCore(graphics, bounds);
    }

    private void PaintInvalidItemBackground(Graphics graphics, string text, Rectangle textRectangle)
    {
        // Text Status bounds
        using Font font = CreateFont();
        Size textSize = TextRenderer.MeasureText(text, font);
        // The highlight is the text size plus 4 px in each dimension, never wider than the text
        // area plus 4, and starts 2 px left of it. It is centred vertically with the offset
        // rounded up: a 20 px area and an 18 px highlight give top + 1, a 21 px area gives top +
        // 2.
        Size statusSize = new(Math.Min(textRectangle.Width + 4, textSize.Width + 4), textSize.Height + 4);
        Point statusPoint = new(textRectangle.Left - 2, (int)(textRectangle.Top + Math.Ceiling((float)(textRectangle.Height - statusSize.Height) / 2)));

        // Status highlight background
        using SolidBrush brush = new(MutableBoxedStyleExtensions.BoxedErrorBackColor);
        using Pen pen = new(MutableBoxedStyleExtensions.BoxedErrorForeColor) { DashStyle = DashStyle.Dash };
        using GraphicsPath path = RoundedRectanglePath.GetRoundedRectanglePath(new Rectangle(statusPoint, statusSize), 4, RoundedCorner.All);
        graphics.FillPath(brush, path);
        graphics.DrawPath(pen, path);
    }

    private void PaintInvalidItemText(Graphics graphics, string text, Rectangle textBounds)
    {
        PaintText(graphics, text, textBounds, MutableBoxedStyleExtensions.BoxedErrorForeColor, CreateTextFormatFlags(0, ContentAlignment.MiddleLeft));
    }
}
