/*
 * Paints one table quick-style gallery thumbnail and applies its style when it is picked. A paint
 * clears the button and centers a 36×29 table of three 12-px columns, an 8-px header and three
 * 7-px rows. It then draws fills, horizontal lines, vertical lines and text marks in that order,
 * each colored from the style resolved against the drawing theme. Picking wraps the shape update
 * in an undo group.
 */
namespace ElbeLia.Commands.TableCommands;

using System;
using System.Drawing;
using Zaldaren.Drawing;
using Design;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Properties;
using Zaldaren.Design;

public sealed class TableQuickStyleGalleryButton : QuickStyleGalleryButton
{
    // Dimensions and Geometry
    const int ColumnWidth = 12;             // 3 x 12 = 36 - gallery width
    /// <summary>
    /// If these constants change, the literals 36, 29, 7 and 8 used elsewhere in this class must
    /// change with them.
    /// </summary>
    const int HeaderHeight = 8;             // 8 + 7 + 7 + 7 = 29 gallery height
    const int RowHeight = 7;

    Color BandedRowColor => QuickStyle.TableStyle.BandedRowColor.ToColor(ProjectProvider.DrawingTheme);
    public override string GroupName
    {
        get
        {
            // Only the three light styles and the three medium styles have a category, and any
            // other style throws. The setter discards values because the group is derived from the
            // style.
            switch (QuickStyle.TableStyle.Style)
            {
                case TableStyle.Light1:
                case TableStyle.Light2:
                case TableStyle.Light3:
                    return Resources.TableQuickStyleLightCategory;

                case TableStyle.Medium1:
                case TableStyle.Medium2:
                case TableStyle.Medium3:
                    return Resources.TableQuickStyleMediumCategory;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        set { }
    }

    Color HeaderColor => QuickStyle.TableStyle.HeaderColor.ToColor(ProjectProvider.DrawingTheme);
    Color HorizontalCellBorderColor => QuickStyle.TableStyle.HorizontalCellBorderColor.ToColor(ProjectProvider.DrawingTheme);
    Color HorizontalTableBorderColor => QuickStyle.TableStyle.HorizontalTableBorderColor.ToColor(ProjectProvider.DrawingTheme);
    Color RowColor => QuickStyle.TableStyle.RowColor.ToColor(ProjectProvider.DrawingTheme);

    Color VerticalCellBorderColor => QuickStyle.TableStyle.VerticalCellBorderColor.ToColor(ProjectProvider.DrawingTheme);

    Color VerticalTableBorderColor => QuickStyle.TableStyle.VerticalTableBorderColor.ToColor(ProjectProvider.DrawingTheme);

    public TableQuickStyleGalleryButton(IQuickStylesGallery popup, IQuickStyle quickStyle)
        : base(popup, quickStyle)
    {
    }

    protected override void OnDrawQuickStyle(Graphics g, Rectangle bounds)
    {
        g.Clear(Background);

        // center the table in the button
        var tableBounds = bounds.RelativeCenter(new Rectangle(0, 0, 36, 29));

        // fill the first and last rows
        DrawRowFills(g, tableBounds);

        // draw the top and bottom table borders and header border
        DrawHorizontalTableLines(g, tableBounds);
        // Vertical lines follow the horizontal ones, and the text marks are drawn last so that
        // they sit on top of every fill and line.
        DrawVerticalTableLines(g, tableBounds);

        // draw the indicator borders
        DrawTextIndicators(g, tableBounds);
    }

    protected override void PerformQuickStyleSelection()
    {
        var title = Resources.RibbonChunkTableStylesCommand;

        // The table shape is added to the group before either change. Storing the style on the
        // appearance and applying it both happen inside one grouping with the table styles title,
        // which ends when the using block disposes it.
        using (var group = ProgramState.UndoManager.BeginUndoGrouping(title))
        {
            group.Add(TableCommandContext.TableShape);

            TableCommandContext.TableShape.Appearance.QuickStyle = QuickStyle;

            TableCommandContext.TableShape.ApplyQuickStyle(QuickStyle);
        }
    }

    void DrawHorizontalTableLines(Graphics g, Rectangle bounds)
    {
        // draw the top and bottom table borders
        if (!HorizontalTableBorderColor.IsEmpty)
        {
            // A style color that resolves to Color.Empty skips that part of the drawing. The same
            // check guards every fill and line in this class.
            using (var pen = new Pen(HorizontalTableBorderColor))
            {
                var y = bounds.Top;
                g.DrawLine(pen, bounds.Left, y, bounds.Right, y);

                // 29 = HeaderHeight + 3 × RowHeight, so this second line marks the bottom edge of
                // the table.
                y += 29;
                g.DrawLine(pen, bounds.Left, y, bounds.Right, y);
            }
        }

        // draw the header border
        if (!HorizontalCellBorderColor.IsEmpty)
        {
            using (var pen = new Pen(HorizontalCellBorderColor))
            {
                // Starts at Top + 15, the foot of the first body row. The loop draws at Top + 15
                // and Top + 22, between body rows 1 and 2 and between rows 2 and 3.
                var y = bounds.Top + 8 + 7;

                for (var i = 0; i < 2; i++)
                {
                    g.DrawLine(pen, bounds.Left, y, bounds.Right, y);
                    y += RowHeight;
                }
            }
        }
    }

    void DrawRowFills(Graphics g, Rectangle bounds)
    {
        // The fill is one pixel wider so that it reaches the right border line, which DrawLine
        // places at bounds.Right = Left + Width.
        var width = bounds.Width + 1;

        // fill header row
        if (!HeaderColor.IsEmpty)
        {
            using (var brush = new SolidBrush(HeaderColor))
            {
                g.FillRectangle(brush, bounds.Left, bounds.Top, width, HeaderHeight);
            }
        }

        // draw first and last row fill
        if (!RowColor.IsEmpty)
        {
            using (var brush = new SolidBrush(RowColor))
            {
                // Body rows 1 and 3 get RowColor at Top + 8 and Top + 22. The step of 7 × 2 skips
                // the middle row, which the banding fill covers at Top + 15.
                var top = bounds.Top + HeaderHeight;

                g.FillRectangle(brush, bounds.Left, top, width, RowHeight);

                top += 7 * 2;
                g.FillRectangle(brush, bounds.Left, top, width, RowHeight);
            }
        }

        // fill the banding for the middle row
        if (!BandedRowColor.IsEmpty)
        {
            using (var brush = new SolidBrush(BandedRowColor))
            {
                var top = bounds.Top + HeaderHeight + RowHeight;
                g.FillRectangle(brush, bounds.Left, top, width, RowHeight);
            }
        }
    }

    void DrawTextIndicators(Graphics g, Rectangle bounds)
    {
        var buttonForeColor = QuickStyle.ForeColor.ToColor(ProjectProvider.DrawingTheme);

        using var indicatorPen = new Pen(buttonForeColor);
        // Text marks sit 3 px into each body row, at Top + 11, 18 and 25, with none in the header.
        var top = bounds.Top + HeaderHeight + 3;
        for (var i = 0; i < 3; i++)
        {
            // Each mark runs 3 px across its 12-px column: 4.5–7.5, 16.5–19.5 and 28.5–31.5,
            // centered on the column middles at 6, 18 and 30.
            var left = (float)bounds.Left + 4.5f;
            for (var j = 0; j < 3; j++)
            {
                g.DrawLine(indicatorPen, left, top, left + 3, top);
                left += ColumnWidth;
            }

            top += RowHeight;
        }
    }

    void DrawVerticalTableLines(Graphics g, Rectangle bounds)
    {
        if (!VerticalTableBorderColor.IsEmpty)
        {
            using (var pen = new Pen(VerticalTableBorderColor))
            {
                g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom);
                g.DrawLine(pen, bounds.Right, bounds.Top, bounds.Right, bounds.Bottom);
            }
        }

        if (!VerticalCellBorderColor.IsEmpty)
        {
            using (var pen = new Pen(VerticalCellBorderColor))
            {
                // Dividers at Left + 12 and Left + 24 start below the header at Top + 8, so the
                // header row has no column dividers.
                var x = bounds.Left + ColumnWidth;
                var y = bounds.Top + HeaderHeight;
                for (var i = 0; i < 2; i++)
                {
                    g.DrawLine(pen, x, y, x, bounds.Bottom);
                    x += ColumnWidth;
                }
            }
        }
    }
}
