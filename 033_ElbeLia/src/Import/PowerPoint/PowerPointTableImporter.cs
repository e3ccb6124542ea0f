/*
 * Copies a table described by an XML shape node onto an existing table shape. It works in three
 * passes: cell text and cell styles first, then layout (column widths, row heights, header and
 * banding flags, merges), and then appearance (fills and borders). Every cell is located by its
 * 1-based "row" and "column" attributes, which are turned into zero-based locations. Merges are
 * done in the layout pass, before appearance. As a result, the border ranges built from each
 * cell's RowSpan and ColumnSpan cover whole merged areas. Transparency fractions become alpha
 * values on a 0–100000 scale.
 */
using System.Linq;
using System.Xml;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using ElbeLia.Import.Common;
using ElbeLia.Import.Common.Interfaces;
using ElbeLia.Import.PowerPoint.ObjectModel;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Shapes.Controls.Tables;
using ElbeLia.Shapes.Controls.Tables.Model;
using ElbeLia.Tables;
using Zaldaren.Xml;
using System.Collections.Generic;
using ISlideBase = ElbeLia.Import.Common.Interfaces.ISlideBase;

namespace ElbeLia.Import.PowerPoint;

public sealed class PowerPointTableImporter {
  /// <summary>
  /// The order matters. Text is placed while cells are still unmerged, and borders are set only
  /// after merging, so that span-based border ranges are correct.
  /// </summary>
  internal static void ImportTable(ISlide slide, ITableShape tableShape, XmlNode shapeNode,
    ImportResizeOptions importResizeOptions, Dictionary<int, Dictionary<int, string>> shapeParagraphTextMap) {
    ApplyTableText(slide, tableShape, shapeNode, importResizeOptions, shapeParagraphTextMap);

    ApplyTableLayout(tableShape, shapeNode);

    ApplyTableAppearance(slide, tableShape, shapeNode);
  }

  /// <summary>
  /// Each stop's alpha is the inverse of its transparency, and its position is scaled to a
  /// percentage. For example, transparency 0.25 and position 0.5 give alpha 100000 - 25000 = 75000
  /// and position 50.
  /// </summary>
  private static void ApplyGradient(ISlideBase slide, FillInfo fillInfo, ITableCell tableCell) {
    var gs = new List<(int position, ThemeColor themeColor)>();
    foreach ( var g in fillInfo.GradientStops ) {
      var themeColor = g.ColorInfo.GetThemeColor(slide);
      var alpha = 100000 - (int)Math.Round(100000 * g.Transparency);
      var position = (int)Math.Round(g.Position * 100);
      gs.Add((position, ThemeColor.FromColor(themeColor, alpha)));
    }
    tableCell.Style.Background.Gradient.SetStops(gs.ToArray());
  }

  /// <summary>
  /// Takes the stops of the first preset whose name matches, ignoring case. If no preset matches,
  /// an empty stop array is set.
  /// </summary>
  private static void ApplyPresetGradient(FillInfo fillInfo, ITableCell tableCell) {
    var gs = new List<(int position, ThemeColor themeColor)>();
    var gradientName =
      PowerPointTypeConverter.GetPresetGradientNameFromOfficePresetGradientType(fillInfo.MsoPresetGradientType);
    // The stops come from the shared preset list, so this path does not need the slide's theme.
    foreach ( var preset in GradientPresets.Presets ) {
      if ( !preset.Name.Equals(gradientName, StringComparison.InvariantCultureIgnoreCase) ) {
        continue;
      }

      foreach ( var colorStop in preset.Stops ) {
        gs.Add((colorStop.Position, colorStop.Color));
      }

      break;
    }

    tableCell.Style.Background.Gradient.SetStops(gs.ToArray());
  }

  /// <summary>
  /// Reads every Row under the Table node and gives each cell its fill and borders. Merges have
  /// already happened at this point, so each cell's span is final.
  /// </summary>
  private static void ApplyTableAppearance(ISlide slide, ITableShape tableShape, XmlNode shapeNode) {
    var rowNodes = XmlHelper.GetChildNode(shapeNode, "Table").SelectNodes(".//Row");
    if ( rowNodes == null ) {
      return;
    }

    foreach ( var rowNode in rowNodes ) {
      foreach ( XmlNode cellNode in ( (XmlNode)rowNode ).ChildNodes ) {
        // XML indices are 1-based. For example, row="1" column="2" gives TableCellLocation(1, 0),
        // because the constructor takes the column first.
        var row = XmlParser.ParseAttributeAsInt(cellNode, "row") - 1;
        var column = XmlParser.ParseAttributeAsInt(cellNode, "column") - 1;
        var tableCell = tableShape.Table.ElementAt(new TableCellLocation(column, row));

        ApplyTableCellFill(slide, cellNode, tableCell);

        ApplyTableCellBorders(slide, tableShape, cellNode, tableCell);
      }
    }
  }

  /// <summary>
  /// Applies the four sides to every grid location the cell covers. A cell without a Borders
  /// element keeps its current borders.
  /// </summary>
  private static void ApplyTableCellBorders(ISlide slide, ITableShape tableShape, XmlNode cellNode, ITableCell tableCell) {
    var bordersNode = XmlHelper.GetChildNode(cellNode, "Borders");
    if ( bordersNode == null ) {
      return;
    }

    var borderLeftNode = XmlHelper.GetChildNode(bordersNode, "BorderLeft");
    var borderTopNode = XmlHelper.GetChildNode(bordersNode, "BorderTop");
    var borderRightNode = XmlHelper.GetChildNode(bordersNode, "BorderRight");
    var borderBottomNode = XmlHelper.GetChildNode(bordersNode, "BorderBottom");
    // A merged cell yields all the locations it spans, so each border side is set across the whole
    // merged area.
    var tableCellLocations = GetTableCellLocations(tableShape.Table, tableCell);

    SetTableBorder(tableShape.TableBorderManager, GetTableBorderStyle(slide, borderLeftNode), TableBorders.Left,
      tableCellLocations);
    SetTableBorder(tableShape.TableBorderManager, GetTableBorderStyle(slide, borderTopNode), TableBorders.Top, tableCellLocations);
    SetTableBorder(tableShape.TableBorderManager, GetTableBorderStyle(slide, borderRightNode), TableBorders.Right,
      tableCellLocations);
    SetTableBorder(tableShape.TableBorderManager, GetTableBorderStyle(slide, borderBottomNode), TableBorders.Bottom,
      tableCellLocations);
  }

  /// <summary>
  /// Sets a cell background from its Fill element. Default and None clear the fill, gradients set
  /// both a solid fill color and a gradient, and every other fill type gets a solid color.
  /// </summary>
  private static void ApplyTableCellFill(ISlide slide, XmlNode cellNode, ITableCell tableCell) {
    var info = new FillInfo(XmlHelper.GetChildNode(cellNode, "Fill"));
    var themeColor = ThemeColor.Empty;
    // When the fill is not visible, the color stays ThemeColor.Empty with alpha 255.
    var alpha = 255;
    if ( info.Visible ) {
      themeColor = info.ForeColorInfo.GetThemeColor(slide);
      alpha = 100000 - (int)Math.Round(100000 * info.Transparency);
    }

    switch ( info.FillType ) {
      case FillType.Default:
      case FillType.None:
        tableCell.Style.Background.FillColor = ThemeColor.Empty;
        break;
      case FillType.Gradient: {
        // A gradient type that cannot be read falls back to a plain solid fill, and no gradient
        // object is created.
        if ( info.IsUnknownGradientType ) {
          tableCell.Style.Background.FillColor = ThemeColor.FromColor(themeColor, alpha);
          return;
        }

        // The solid color is set as well as the gradient.
        tableCell.Style.Background.FillColor = ThemeColor.FromColor(themeColor, alpha);

        var newGradient = GradientCreator.CreateFill();
        newGradient.Type = info.GradientType;
        newGradient.Angle = info.GradientAngle;
        newGradient.CenterPoint = info.CenterPoint;
        tableCell.Style.Background.Gradient = newGradient;

        // Preset gradients take their stops from the built-in presets. All other gradients read
        // explicit stops whose colors depend on the slide theme.
        if ( info.MsoGradientColorType == MsoGradientColorType.msoGradientPresetColors ) {
          ApplyPresetGradient(info, tableCell);
        }
        else {
          ApplyGradient(slide, info, tableCell);
        }
      }

        break;

      default:
        tableCell.Style.Background.FillColor = ThemeColor.FromColor(themeColor, alpha);
        break;
    }
  }

  /// <summary>
  /// Merges every cell whose rowspan or colspan is above 1. Cells with both spans at 1 or less,
  /// including missing attributes read as 0, are skipped.
  /// </summary>
  private static void ApplyTableCellsMerge(ITableShape tableShape, XmlNode tableNode) {
    var rowNodes = tableNode.SelectNodes(".//Row");
    if ( rowNodes == null ) {
      return;
    }

    foreach ( var rowNode in rowNodes ) {
      foreach ( XmlNode cellNode in ( (XmlNode)rowNode ).ChildNodes ) {
        var row = XmlParser.ParseAttributeAsInt(cellNode, "row") - 1;
        var column = XmlParser.ParseAttributeAsInt(cellNode, "column") - 1;
        var rowSpan = XmlParser.ParseAttributeAsInt(cellNode, "rowspan");
        var colSpan = XmlParser.ParseAttributeAsInt(cellNode, "colspan");

        if ( colSpan <= 1 && rowSpan <= 1 ) {
          continue;
        }

        // For example, row="2" column="1" rowspan="2" colspan="3" gives bounds (0,1) to (2,2), a
        // block three columns wide and two rows tall.
        var tableCellSelectionBounds = new TableCellSelectionBounds(new TableCellLocation(column, row),
          new TableCellLocation(column + colSpan - 1, row + rowSpan - 1));
        // The merged cell keeps the first text among the merged cells, or an empty string if there
        // is none.
        TableOperationsManager.MergeCells(tableShape.Table, tableCellSelectionBounds,
          enumerable => enumerable.FirstOrDefault() ?? string.Empty);

        // The shape is notified once for each merge.
        tableShape.NotifyCellsMerged();
      }
    }
  }

  private static void ApplyTableCellStyle(ITableCell tableCell, TextFrameInfo textFrameInfo) {
    tableCell.Style.VerticalAlign = textFrameInfo.VerticalAlign;
    tableCell.Style.Margins.Bottom = textFrameInfo.BottomMargin;
    tableCell.Style.Margins.Left = textFrameInfo.LeftMargin;
    tableCell.Style.Margins.Right = textFrameInfo.RightMargin;
    tableCell.Style.Margins.Top = textFrameInfo.TopMargin;
    tableCell.Style.TextDirection = textFrameInfo.TextDirection;
  }

  /// <summary>
  /// Widths are matched to columns by the position of each child of ColGroup. The table must
  /// already have at least that many columns.
  /// </summary>
  private static void ApplyTableColumnWidth(ITableShape tableShape, XmlNode tableNode) {
    var columnNode = XmlHelper.GetChildNode(tableNode, "ColGroup");
    for ( var column = 0; column < columnNode.ChildNodes.Count; column++ ) {
      tableShape.Table.Columns[column].Dimension = XmlParser.ParseAttributeAsFloat(columnNode.ChildNodes[column], "Width");
    }
  }

  private static void ApplyTableLayout(ITableShape tableShape, XmlNode shapeNode) {
    var tableNode = XmlHelper.GetChildNode(shapeNode, "Table");

    ApplyTableColumnWidth(tableShape, tableNode);
    ApplyTableRowHeight(tableShape, tableNode);
    ApplyTableRowStates(tableShape, tableNode);
    ApplyTableCellsMerge(tableShape, tableNode);
  }

  /// <summary>
  /// Heights are matched by child position within RowGroup. The table must already have at least as
  /// many rows as there are children.
  /// </summary>
  private static void ApplyTableRowHeight(ITableShape tableShape, XmlNode tableNode) {
    var rowGroupNode = XmlHelper.GetChildNode(tableNode, "RowGroup");
    for ( var row = 0; row < rowGroupNode.ChildNodes.Count; row++ ) {
      tableShape.Table.Rows[row].Dimension = XmlParser.ParseAttributeAsFloat(rowGroupNode.ChildNodes[row], "Height");
    }
  }

  private static void ApplyTableRowStates(ITableShape tableShape, XmlNode tableNode) {
    tableShape.SetHeaderRowState(XmlParser.ParseAttributeAsBool(tableNode, "FirstRow"));
    tableShape.SetBandedRowState(XmlParser.ParseAttributeAsBool(tableNode, "HorizontalBanding"));
  }

  /// <summary>
  /// Fills each cell's text, shadow and text-frame style. This runs first in ImportTable, before
  /// any merge changes the cell layout.
  /// </summary>
  internal static void ApplyTableText(ISlide slide,
    ITableShape tableShape, XmlNode shapeNode,
    ImportResizeOptions importResizeOptions, Dictionary<int, Dictionary<int, string>> shapeParagraphTextMap) {
    var tableNode = XmlHelper.GetChildNode(shapeNode, "Table");
    var rowNodes = tableNode.SelectNodes(".//Row");
    if ( rowNodes == null ) {
      return;
    }

    foreach ( var rowNode in rowNodes ) {
      foreach ( XmlNode childNode in ( (XmlNode)rowNode ).ChildNodes ) {
        var row = XmlParser.ParseAttributeAsInt(childNode, "row") - 1;
        var column = XmlParser.ParseAttributeAsInt(childNode, "column") - 1;
        var tableCell = tableShape.Table.ElementAt(new TableCellLocation(column, row));
        var shape = tableShape.TableCellShapeManager.ShapeAt(tableCell, true);

        var textFrameNode = XmlHelper.GetChildNode(childNode, "TextFrame");
        var textFrameInfo = new TextFrameInfo(textFrameNode);
        var textRangeNode = XmlHelper.GetChildNode(textFrameNode, "TextRange");
        var textData = string.Empty;
        // Rich text and shadow are read only when the text frame has a TextRange.
        if ( textRangeNode != null ) {
          textData = PowerPointImporter.GetRichText(slide, importResizeOptions, textRangeNode, int.MaxValue,
            shapeParagraphTextMap, shapeNode);
          PowerPointImporter.ApplyShadowEffect(textRangeNode, shape);
        }

        // Text is assigned only to text-box cell shapes with non-empty data. Otherwise the cell
        // keeps its current text.
        if ( shape is ITextBoxBase textBox && !string.IsNullOrEmpty(textData) ) {
          tableCell.Text = new TextImportConverter(textData, slide, textBox).Convert(true);
        }

        // Margins, vertical alignment and text direction are applied even when the cell has no
        // text.
        ApplyTableCellStyle(tableCell, textFrameInfo);
      }
    }
  }

  /// <summary>
  /// Builds a border style from a border's Line child. Without a Line child, the style is left at
  /// its defaults. When the line is not visible, the color is Empty with alpha 255 and the weight
  /// and dash stay at their defaults.
  /// </summary>
  private static TableBorderStyle GetTableBorderStyle(ISlide slide, XmlNode borderNode) {
    var tableBorderStyle = new TableBorderStyle();
    var lineNode = XmlHelper.GetChildNode(borderNode, "Line");
    if ( lineNode != null ) {
      var info = new LineInfo(lineNode);
      var themeColor = ThemeColor.Empty;
      var alpha = 255;
      if ( info.Visible ) {
        themeColor = info.ForeColorInfo.GetThemeColor(slide);
        alpha = 100000 - (int)Math.Round(100000 * info.Transparency);
        tableBorderStyle.Weight = info.Weight;
        tableBorderStyle.DashType = info.LineStyle.LineDashType;
      }

      tableBorderStyle.ThemeColor = ThemeColor.FromColor(themeColor, alpha);
    }

    return tableBorderStyle;
  }

  /// <summary>
  /// Lists every grid location a cell occupies. For example, a cell at column 1, row 2 with RowSpan
  /// 2 and ColumnSpan 3 yields six locations, (1,2) through (3,3), listed row by row.
  /// </summary>
  private static List<TableCellLocation> GetTableCellLocations(ITable table, ITableCell tableCell) {
    var tableCellLocations = new List<TableCellLocation>();
    var column = table.IndexOf(tableCell).Column;
    var row = table.IndexOf(tableCell).Row;

    if ( tableCell.RowSpan > 1U || tableCell.ColumnSpan > 1U ) {
      for ( var rowOffset = 0; rowOffset < tableCell.RowSpan; ++rowOffset ) {
        for ( var columnOffset = 0; columnOffset < tableCell.ColumnSpan; ++columnOffset ) {
          tableCellLocations.Add(new TableCellLocation(column + columnOffset, row + rowOffset));
        }
      }
    }
    else {
      tableCellLocations.Add(new TableCellLocation(column, row));
    }

    return tableCellLocations;
  }

  private static void SetTableBorder(ITableBorderManager tableBorderManager, TableBorderStyle borderStyle,
    TableBorders tableBorders, List<TableCellLocation> tableCellLocations) {
    tableBorderManager.SetBorderStyle(tableBorders, borderStyle, false, tableCellLocations);
  }
}
