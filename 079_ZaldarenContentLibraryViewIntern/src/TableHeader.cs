/*
 * Draws a group header row in the table that cannot be selected or moved and stretches across the
 * whole grid width. Its top comes from the row position the table assigns to its Row. It paints a
 * two-tone divider line with a single line of header text above it. The font is created once in
 * the constructor and disposed with the layer.
 */
using System.Drawing.Text;
using Zaldaren.ContentLibrary.Resources;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal;

internal class TableHeader : TableLayer
{
  /// <summary>
  /// The text band (row top + 9 to + 39) and the divider (row top + 45) both fit inside this
  /// height.
  /// </summary>
  protected const int HeaderHeightPixels = 60;
  protected const int HorizontalMarginPixels = 10;

  private const float RelativeTextVerticalPosition = 0.15f;
  private const float RelativeLineVerticalPosition = 0.75f;

  protected readonly IMetroColorTable colorTable;
  private readonly string headerText;
  private readonly System.Drawing.Font font;

  public override bool CanMove => false;

  public override bool CanSelect => false;

  public override string Tooltip
  {
    get => string.Empty;
    set { }
  }

  /// <summary>
  /// Spanning every column makes the header take up a whole grid row, so items after it start on
  /// the next row.
  /// </summary>
  public override int ColumnSpan => Table.ColumnCount;

  /// <summary>
  /// The width follows the table's client width, so the header stretches whenever the table is
  /// resized.
  /// </summary>
  public override System.Drawing.Size Size => new System.Drawing.Size(Table.ClientSize.Width, HeaderHeightPixels);

  protected virtual int TextHorizontalPosition => HorizontalMarginPixels;

  public TableHeader(Table table, IMetroColorTable colorTable, string headerText)
    : base(table)
  {
    this.colorTable = colorTable;
    this.headerText = headerText;

    // This font is owned by the layer and released in DisposeManagedResources.
    this.font = TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.SemiLightFontname, 20);
  }

  protected override void DisposeManagedResources()
  {
    base.DisposeManagedResources();
    this.font.Dispose();
  }

  protected override System.Drawing.RectangleF GetBoundsCore()
    => new(new System.Drawing.PointF(0, this.Table.GetRowPosition(Row)), Size);

  protected override void OnPaint(PaintLayerEventArgs paintLayerEventArgs)
  {
    base.OnPaint(paintLayerEventArgs);

    PaintLines(paintLayerEventArgs);
    PaintText(paintLayerEventArgs);
  }

  private void PaintLines(PaintLayerEventArgs paintLayerEventArgs)
  {
    // The divider sits 45 pixels below the row top. For example, a row at 110 puts the dark line
    // at y 155 and the light line at 156.
    var y = FloatExtensions.RoundToInt(this.Table.GetRowPosition(Row) + 45);

    var darkLineTop = new System.Drawing.Point(HorizontalMarginPixels, y);
    var darkLineBottom = new System.Drawing.Point(this.Table.ClientSize.Width - HorizontalMarginPixels, y);
    var lightLineTop = new System.Drawing.Point(HorizontalMarginPixels, y + 1);
    var lightLineBottom = new System.Drawing.Point(this.Table.ClientSize.Width - HorizontalMarginPixels, y + 1);

    // The dark pen draws both lines first, then the light pen paints over the lower one, leaving a
    // dark line above a light one.
    using (var darkPen = new System.Drawing.Pen(this.colorTable.TableHeaderDividerLineDark))
    {
      paintLayerEventArgs.Graphics.DrawLine(darkPen, darkLineTop, darkLineBottom);
      paintLayerEventArgs.Graphics.DrawLine(darkPen, lightLineTop, lightLineBottom);
    }

    using (var lightPen = new System.Drawing.Pen(this.colorTable.TableHeaderDividerLineLight))
    {
      paintLayerEventArgs.Graphics.DrawLine(lightPen, lightLineTop, lightLineBottom);
    }
  }

  private void PaintText(PaintLayerEventArgs paintLayerEventArgs)
  {
    // The text band runs from 9 pixels below the row top to 6 pixels above the divider. Its left
    // edge comes from TextHorizontalPosition, which subclasses can override.
    var textBounds1 = System.Drawing.RectangleF.FromLTRB(
      TextHorizontalPosition,
      this.Table.GetRowPosition(Row) + 9,
      this.Table.ClientSize.Width - HorizontalMarginPixels,
      this.Table.GetRowPosition(Row) + 45 - 6);

    using (var textBrush = new System.Drawing.SolidBrush(this.colorTable.LabelTextColor))
    {
      using (var stringFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericDefault))
      {
        // Long header text stays on one line, is centred vertically in the band and is cut off
        // with an ellipsis.
        stringFormat.FormatFlags |= System.Drawing.StringFormatFlags.NoWrap;
        stringFormat.Alignment = System.Drawing.StringAlignment.Near;
        stringFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
        stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;

        paintLayerEventArgs.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        paintLayerEventArgs.Graphics.DrawString(this.headerText, this.font, textBrush, textBounds1, stringFormat);
      }
    }
  }
}
