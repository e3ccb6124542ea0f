/*
 * Fills the whole table client area with a centred message shown when a search returns nothing. A
 * large header line is drawn first, and an optional smaller subtext is drawn in the same
 * rectangle, pushed down by the header's measured height. The layer can be neither moved nor
 * selected, and subclasses can change both texts by overriding them.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.Resources;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal;

internal class NoResultsLayer : Layer
{
    private readonly Table table;

    /// <summary>
    /// The layer always starts at the origin and matches the table's client size, so it covers the
    /// whole visible table.
    /// </summary>
    public override RectangleF Location => new RectangleF(PointF.Empty, StageSize);

    protected override SizeF StageSize => table.ClientSize;

    public override bool CanMove => false;

    public override bool CanSelect => false;

    /// <summary>
    /// An empty subtext, the default, draws nothing visible in the second line.
    /// </summary>
    protected virtual string Subtext => string.Empty;

    protected virtual string Text => Zaldaren.ContentLibrary.Resources.Properties.Resources.NoResultsFound;

    public NoResultsLayer(Table table)
    {
        this.table = table;
    }

    protected override void OnPaint(PaintLayerEventArgs paintLayerEventArgs)
    {
        base.OnPaint(paintLayerEventArgs);
        PaintText(paintLayerEventArgs);
    }

    private void PaintText(PaintLayerEventArgs paintLayeredEventArgs)
    {
        using (var headerFont = new DeviceIndependentFont(MetroTheme.SemiLightFontname, 18, FontStyle.Regular, GraphicsUnit.Point, 1, null, true))
        using (var subTextFont = new DeviceIndependentFont(MetroTheme.Fontname, 8, FontStyle.Regular, GraphicsUnit.Point, 1, null, true))
        {
            // The shift is the header height plus 2 px. A header that measures 32 px tall moves
            // the subtext down by 34 px.
            var verticalOffset = TextRenderer.MeasureText(Text, headerFont).Height + 2;

            // Text is kept 10 px inside every edge of the client area.
            var rectangle = Rectangle.Inflate(table.ClientRectangle, -10, -10);

            using (var stringFormat = new StringFormat(StringFormat.GenericDefault))
            {
                stringFormat.Alignment = StringAlignment.Center;
                // Both strings are centred horizontally and vertically in the rectangle, so the
                // subtext's centre sits below the header's centre by exactly the offset.
                stringFormat.LineAlignment = StringAlignment.Center;

                using (Brush brush = new SolidBrush(table.ColorTable.TableItemTextColor))
                {
                    paintLayeredEventArgs.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    paintLayeredEventArgs.Graphics.DrawString(Text, headerFont, brush, rectangle, stringFormat);

                    rectangle.Offset(0, verticalOffset);
                    paintLayeredEventArgs.Graphics.DrawString(Subtext, subTextFont, brush, rectangle, stringFormat);
                }
            }
        }
    }
}
