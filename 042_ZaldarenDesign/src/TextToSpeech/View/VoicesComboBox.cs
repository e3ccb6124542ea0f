/*
 * Voice-picker combo box that draws each item itself. Selectable entries show the voice name and a
 * lighter gender label side by side, and non-selectable entries are drawn as bold headings with a
 * separator line above. The closed box and the drop-down items both paint through PaintVoiceItem,
 * with the gender color brightened by 0.5 from the name color.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.TextToSpeech.View;

internal sealed class VoicesComboBox : MetroComboBox
{
    private const float PercentToBrighten = 0.5f;

    public void AddItem(IVoiceComboBoxItem voiceComboBoxItem)
    {
        base.AddItem(voiceComboBoxItem);
    }

    protected override void PaintText(Graphics graphics)
    {
        PaintVoiceItem(graphics, TextRectangle, base.SelectedIndex, TextColor, TextColor.Brighten(0.5f), DrawItemState.None);
    }

    protected override void PaintDescription(DrawItemEventArgs e)
    {
        PaintVoiceItem(e.Graphics, GetItemDescriptionRectangle(e), e.Index, GetItemTextColor(e), GetItemTextColor(e).Brighten(0.5f), e.State);
    }

    /// <summary>
    /// When DrawItemAsHeader holds for the item, fill and border both use the combo box background
    /// color instead of the base item colors.
    /// </summary>
    protected override Color GetItemFillColor(DrawItemEventArgs e)
    {
        if (!DrawItemAsHeader(e))
        {
            return base.GetItemFillColor(e);
        }
        return base.ComboBoxColors.ComboBoxBackgroundColor;
    }

    protected override Color GetItemBorderColor(DrawItemEventArgs e)
    {
        if (!DrawItemAsHeader(e))
        {
            return base.GetItemBorderColor(e);
        }
        return base.ComboBoxColors.ComboBoxBackgroundColor;
    }

    private void PaintVoiceItem(Graphics graphics, Rectangle itemControlRectangle, int itemIndex, Color nameTextColor, Color genderTextColor,
        DrawItemState drawItemState)
    {
        IVoiceComboBoxItem voiceComboBoxItem = MetroVoiceItemAt(itemIndex);
        // If no item is returned for the index, nothing is drawn.
        if (voiceComboBoxItem == null)
        {
            return;
        }
        if (!voiceComboBoxItem.CanSelect)
        {
            // The first item gets no separator line; later headings get one 3 pixels below the top
            // of their rectangle.
            if (itemIndex != 0)
            {
                using Pen pen = new Pen(MetroTheme.ColorTable.VoiceComboBoxSeparatorColor);
                graphics.DrawLine(pen, itemControlRectangle.Left, itemControlRectangle.Top + 3, itemControlRectangle.Right, itemControlRectangle.Top + 3);
            }
            using (DeviceIndependentFont font = new DeviceIndependentFont(MetroTheme.Fontname, MetroTheme.DefaultFontSize,
                FontStyle.Bold, GraphicsUnit.Pixel, 1))
            {
                // The heading rectangle starts at TextOffset and is as wide as the measured bold
                // description plus TextBorder.
                int width = TextRenderer.MeasureText(voiceComboBoxItem.Description, font).Width;
                Rectangle textRectangle = new Rectangle(TextOffset, itemControlRectangle.Top,
                    width + TextBorder, itemControlRectangle.Height + TextBorder);
                MetroRenderer.DrawText(
                    graphics, voiceComboBoxItem.Description, font, textRectangle, TextColor.Brighten(0f), CreateTextFormatFlags(drawItemState));
            }
        }
        else
        {
            int width2 = GetTextSize(voiceComboBoxItem.Description).Width;
            int width3 = GetTextSize(voiceComboBoxItem.Gender).Width;
            // Description is "Name Gender", so the name rectangle takes the description's width
            // minus the gender width, and the gender rectangle starts where it ends. For example,
            // a 120-pixel description with a 50-pixel gender gives a 70-pixel name area with a
            // 50-pixel gender area beside it.
            Rectangle rectangle = new Rectangle(itemControlRectangle.Left, itemControlRectangle.Top, width2 - width3, itemControlRectangle.Height);
            Rectangle rectangle2 = new Rectangle(rectangle.Right, itemControlRectangle.Top, width3, itemControlRectangle.Height);
            PaintText(graphics, voiceComboBoxItem.Name, rectangle, nameTextColor, CreateTextFormatFlags(drawItemState));
            PaintText(graphics, voiceComboBoxItem.Gender, rectangle2, genderTextColor, CreateTextFormatFlags(drawItemState));
        }
    }

    private Size GetTextSize(string text)
    {
        using Font font = CreateFont();
        return TextRenderer.MeasureText(text, font);
    }

    /// <summary>
    /// Items must implement IVoiceComboBoxItem; the cast throws for any other non-null item.
    /// </summary>
    private IVoiceComboBoxItem MetroVoiceItemAt(int index)
    {
        return (IVoiceComboBoxItem)MetroItemAt(index);
    }
}
