/*
 * Metro-styled combo box with fixed sizes. Owner-drawn variable items get a fixed height, and the
 * drop-down height is capped at 750. It draws its own small arrow and sets its font and offsets in
 * the constructor.
 */
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.UI;

public class FormattingComboBox : MetroComboBox
{
    #region needed for DPI Awareness and Better Resolution View

    public const int DefaultItemHeight = 16;
    public const int DefaultHeight = 23;
    private const int DefaultWidth = 76;
    private const int DefaultArrowRightOffset = 12;
    private const int DefaultArrowTopOffset = 15;
    private const int DefaultArrowContainerWidth = 13;
    private const int DefaultTextOffset = 5;
    private const int DefaultTextBorder = 3;
    private const int DefaultEditBoxTopOffset = 3;

    protected override Size DefaultSize => new(DefaultWidth, DefaultHeight);

    protected override void OnMeasureItem(MeasureItemEventArgs e)
    {
        // Only variable owner-drawn items that resolve to a Metro item get the fixed 16; all
        // others use the base measurement.
        if (DrawMode == DrawMode.OwnerDrawVariable && MetroItemAt(e.Index) != null)
        {
            e.ItemHeight = DefaultItemHeight;
        }
        else
        {
            base.OnMeasureItem(e);
        }
    }

    protected override int CalcDropDownHeight()
    {
        // Calculate height based on number of items and item height
        int totalHeight = ItemHeight + SystemInformation.BorderSize.Height * 2; // Start with the first item height and borders
        // The loop adds Items.Count-1 heights after the first one. With 5 items, ItemHeight 16 and
        // border height 1, the total is 16+2+64=82. An empty list still yields one item height
        // plus the borders.
        for(int i = 0; i < Items.Count -1; i++)
        {
            totalHeight += ItemHeight; // Add height for each additional item
        }

        // Set a maximum height for the dropdown
        return Math.Min(totalHeight, 750);
    }

    protected override void PaintArrow(Graphics graphics, Rectangle bounds)
    {
        // Hover or an open drop-down switches the arrow colour, and a disabled state overrides
        // both.
        var arrowcolor = MouseIsOverArrow || DroppedDown ? ColorTable.WindowColor : ColorTable.ComboBoxArrowColor;
        arrowcolor = Enabled ? arrowcolor : ColorTable.ButtonDisabledTextColor;

        var arrow = new Rectangle(bounds.Right - ArrowContainerWidth, 0, ArrowContainerWidth, bounds.Height);
        var x = arrow.Left + arrow.Width / 2 - 2;
        var y = arrow.Top + arrow.Height / 2 - 1;
        // With bounds 76x23: the arrow rectangle starts at 63, x=67 and y=10, giving a 5-wide,
        // 3-tall downward triangle (67,10),(72,10),(69,13).
        var arrowheadpolygon = new [] { new Point(x, y), new Point(x + 5, y), new Point(x + 2, y + 3) };

        using var brush = new SolidBrush(arrowcolor);
        graphics.FillPolygon(brush, arrowheadpolygon);
    }

    protected override Font CreateFont() => new DeviceIndependentFont(MetroTheme.Fontname, 13, FontStyle.Regular, GraphicsUnit.Pixel, 1, null, true);

    protected override int EditBoxTopOffset => DefaultEditBoxTopOffset;

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        // Set after the base handler runs, so the fixed height is applied once the handle exists.
        ItemHeight = DefaultItemHeight;
    }
    #endregion

    public FormattingComboBox()
    {
        Font = new DeviceIndependentFont(MetroTheme.Fontname, 13, FontStyle.Regular, GraphicsUnit.Point, 1, null, true); // needed for useGDIText
        ArrowRightOffset = DefaultArrowRightOffset;
        ArrowTopOffset = DefaultArrowTopOffset;
        ArrowContainerWidth = DefaultArrowContainerWidth;
        TextOffset = DefaultTextOffset;
        TextBorder = DefaultTextBorder;
    }
}
