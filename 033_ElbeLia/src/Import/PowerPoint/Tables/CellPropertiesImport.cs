/*
 * Reads a table cell's properties element into margins in rounded logical pixels, a vertical
 * alignment, a text direction and an optional cell style, and passes mediaStore and parentPart on
 * to the style import. A null element leaves every margin null, the alignment NotSet, the
 * direction Inherit and no style.
 */
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Media;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;

namespace ElbeLia.Import.PowerPoint.Tables;

internal class CellPropertiesImport
{
    public int? LeftMargin { get; }

    public int? RightMargin { get; }

    public int? BottomMargin { get; }

    public int? TopMargin { get; }

    public VerticalAlign VerticalAlign { get; }

    public TextDirection TextDirection { get; }

    public CellStyleImport? CellStyleImport { get; }

    public CellPropertiesImport(MediaStore mediaStore, OpenXmlPart parentPart, TableCellProperties? tableCellProperties)
    {
        // Left and right margins are converted along the X axis and top and bottom along Y. A
        // missing properties element short-circuits each of them to null.
        LeftMargin = tableCellProperties?.LeftMargin.RoundedLogicalPixelsFromPositiveCoordinateX();
        RightMargin = tableCellProperties?.RightMargin.RoundedLogicalPixelsFromPositiveCoordinateX();
        BottomMargin = tableCellProperties?.BottomMargin.RoundedLogicalPixelsFromPositiveCoordinateY();
        TopMargin = tableCellProperties?.TopMargin.RoundedLogicalPixelsFromPositiveCoordinateY();
        VerticalAlign = (tableCellProperties?.Anchor.Nullable()).VerticalAlignFromTextAnchoringTypeValue(VerticalAlign.NotSet);
        TextDirection = (tableCellProperties?.Vertical.Nullable()).TextDirectionFromTextVerticalValue(TextDirection.Inherit);
        if (tableCellProperties is not null)
        {
            CellStyleImport = new CellStyleImport(mediaStore, parentPart, tableCellProperties);
        }
    }
}
