/*
 * Describes a table quick style: a table style plus eight theme colors for the header, header
 * font, rows, banded rows, and the horizontal and vertical cell and table borders. Each color
 * starts as ThemeColor.Empty until set, and XML serialization uses tableQuickStyle as the root
 * element.
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Zaldaren.Design;

[Serializable]
[XmlRoot(TableQuickStyleElementName)]
public sealed class TableQuickStyle
{
    private const string TableQuickStyleElementName = "tableQuickStyle";

    public TableStyle Style { get; set; }
    public ThemeColor BandedRowColor { get; set; } = ThemeColor.Empty;
    public ThemeColor HeaderColor { get; set; } = ThemeColor.Empty;
    public ThemeColor HeaderFontColor { get; set; } = ThemeColor.Empty;
    public ThemeColor HorizontalCellBorderColor { get; set; } = ThemeColor.Empty;
    public ThemeColor HorizontalTableBorderColor { get; set; } = ThemeColor.Empty;
    public ThemeColor RowColor { get; set; } = ThemeColor.Empty;
    public ThemeColor VerticalCellBorderColor { get; set; } = ThemeColor.Empty;
    public ThemeColor VerticalTableBorderColor { get; set; } = ThemeColor.Empty;
}
