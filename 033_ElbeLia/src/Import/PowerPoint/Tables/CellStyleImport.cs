/*
 * Holds one resolved set of table-cell formatting: six border lines, a fill and a font, any of
 * which may be null, set only in the constructors. Instances come either from one part of a table
 * style, where borders may be theme line references, or from a cell's own properties. The static
 * helpers each build a new instance rather than changing one. Inherited layers a child over a
 * parent, SimplifiedBorders turns inside lines into edges for a cell position, WithMergedBorders
 * reconciles an edge with the neighbour's facing edge, and Blended places a color beneath the
 * fill.
 */
using Zaldaren.Design;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.Fills;
using ElbeLia.Import.PowerPoint.Media;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Shapes;
using ElbeLia.Import.PowerPoint.Text;
using ElbeLia.Import.PowerPoint.Themes;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using System;

namespace ElbeLia.Import.PowerPoint.Tables
{
    internal class CellStyleImport
    {
		public LineImport LeftLineImport { get; }
		public LineImport RightLineImport { get; }
		public LineImport BottomLineImport { get; }
		public LineImport TopLineImport { get; }
		public LineImport InsideHorizontalLineImport { get; }
		public LineImport InsideVerticalLineImport { get; }
		public FillImport FillImport { get; }
		public FontImport FontImport { get; }

		/// <summary>
		/// Each property of the child wins when non-null; otherwise the parent's is kept. The fill
		/// is taken whole, while the font is merged further through FontImport.Inherited. A null
		/// side returns the other instance itself, not a copy, so two nulls give null.
		/// </summary>
		public static CellStyleImport Inherited(CellStyleImport parent, CellStyleImport child)
		{
			if (parent == null) {
				return child;
			}
			if (child == null) {
				return parent;
			}
			var fillImport = child.FillImport ?? parent.FillImport;
			return new CellStyleImport(
			    child.LeftLineImport ?? parent.LeftLineImport,
			    child.RightLineImport ?? parent.RightLineImport,
			    child.BottomLineImport ?? parent.BottomLineImport,
			    child.TopLineImport ?? parent.TopLineImport,
			    child.InsideHorizontalLineImport ?? parent.InsideHorizontalLineImport,
			    child.InsideVerticalLineImport ?? parent.InsideVerticalLineImport,
			    fillImport,
			    FontImport.Inherited(parent.FontImport, child.FontImport)
			);
		}

		/// <summary>
		/// Puts a plain color beneath the top style's fill through FillImport.Blended and keeps the
		/// top style's lines and font. With no color the top style is returned untouched. With no
		/// top style the result holds only a solid fill of that color.
		/// </summary>
		public static CellStyleImport Blended(ColorMapImport colorMapImport, ISlideBase slideBase, ColorImport bottomColorImport, CellStyleImport topStyleImport)
		{
			if (bottomColorImport == null)
			{
				return topStyleImport;
			}

			if (topStyleImport == null)
			{
				var bottomFillImport = new SolidFillImport(bottomColorImport);
				return new CellStyleImport(null, null, null, null, null, null, bottomFillImport, null);
			}

			var fillImport = FillImport.Blended(colorMapImport, slideBase, bottomColorImport, topStyleImport.FillImport);
			return new CellStyleImport(
				topStyleImport.LeftLineImport,
				topStyleImport.RightLineImport,
				topStyleImport.BottomLineImport,
				topStyleImport.TopLineImport,
				topStyleImport.InsideHorizontalLineImport,
				topStyleImport.InsideVerticalLineImport,
				fillImport,
				topStyleImport.FontImport
			);
		}

		/// <summary>
		/// Each outer edge is resolved against the neighbour's facing edge, keeping whichever
		/// LineImport.Wider picks. For example, this cell's left line is compared with the left
		/// neighbour's right line. A missing neighbour passes null. Inside lines, fill and font
		/// carry over, and a null center gives null.
		/// </summary>
		public static CellStyleImport WithMergedBorders(CellStyleImport centerStyle, CellStyleImport leftStyle, CellStyleImport rightStyle, CellStyleImport belowStyle, CellStyleImport aboveStyle) {
			if (centerStyle == null) {
				return null;
			}

			var leftLine = LineImport.Wider(centerStyle.LeftLineImport, leftStyle?.RightLineImport);
			var rightLine = LineImport.Wider(centerStyle.RightLineImport, rightStyle?.LeftLineImport);
			var bottomLine = LineImport.Wider(centerStyle.BottomLineImport, belowStyle?.TopLineImport);
			var topLine = LineImport.Wider(centerStyle.TopLineImport, aboveStyle?.BottomLineImport);
			return new CellStyleImport(
				leftLine,
				rightLine,
				bottomLine,
				topLine,
				centerStyle.InsideHorizontalLineImport,
				centerStyle.InsideVerticalLineImport,
				centerStyle.FillImport,
				centerStyle.FontImport
			);
		}

		public CellStyleImport(
			LineImport leftLineImport,
			LineImport rightLineImport,
			LineImport bottomLineImport,
			LineImport topLineImport,
			LineImport insideHorizontalLineImport,
			LineImport insideVerticalLineImport,
			FillImport fillImport,
			FontImport fontImport
		) {
	        LeftLineImport = leftLineImport;
	        RightLineImport = rightLineImport;
	        BottomLineImport = bottomLineImport;
	        TopLineImport = topLineImport;
	        InsideHorizontalLineImport = insideHorizontalLineImport;
	        InsideVerticalLineImport = insideVerticalLineImport;
	        FillImport = fillImport;
	        FontImport = fontImport;
		}

		/// <summary>
		/// Reads one part of a table style. Borders stay null unless a border element exists, and
		/// the font stays null unless a text style exists, so Inherited can take them from a parent
		/// part. The fill is read even when the cell style element is absent.
		/// </summary>
		public CellStyleImport(
			MediaStore mediaStore,
			ThemelikeImport themelikeImport,
			OpenXmlPart parentPart,
			TablePartStyleType tablePartStyleType
		)
		{
			if (tablePartStyleType == null)
			{
				throw new ArgumentNullException(nameof(tablePartStyleType));
			}

			var tableCellBorders = tablePartStyleType.TableCellStyle?.TableCellBorders;
			if (tableCellBorders != null)
			{
				LeftLineImport = LineImportFromLineStyle(themelikeImport, tableCellBorders.LeftBorder);
				RightLineImport = LineImportFromLineStyle(themelikeImport, tableCellBorders.RightBorder);
				BottomLineImport = LineImportFromLineStyle(themelikeImport, tableCellBorders.BottomBorder);
				TopLineImport = LineImportFromLineStyle(themelikeImport, tableCellBorders.TopBorder);
				InsideHorizontalLineImport = LineImportFromLineStyle(themelikeImport, tableCellBorders.InsideHorizontalBorder);
				InsideVerticalLineImport = LineImportFromLineStyle(themelikeImport, tableCellBorders.InsideVerticalBorder);
			}

			FillImport = FillImport.FromThemeableFillStyle(mediaStore, themelikeImport, parentPart, tablePartStyleType.TableCellStyle);

			var tableCellTextStyle = tablePartStyleType.TableCellTextStyle;
			if (tableCellTextStyle != null)
			{
				var bold = BoolOrNull(tableCellTextStyle.Bold.Nullable());
				var italic = BoolOrNull(tableCellTextStyle.Italic.Nullable());
				var fontReference = tableCellTextStyle.GetFirstChild<FontReference>();
				var colorImport = ColorImport.FromAnyChild(tableCellTextStyle);

				FontImport = new FontImport(fontReference, bold, italic, colorImport);
			}
		}

		/// <summary>
		/// Reads formatting set directly on a cell: only the four outer borders and the fill,
		/// leaving inside lines and font null.
		/// </summary>
		public CellStyleImport(
			MediaStore mediaStore,
			OpenXmlPart parentPart,
			TableCellProperties tableCellProperties
		)
		{
			if (tableCellProperties == null)
			{
				throw new ArgumentNullException(nameof(tableCellProperties));
			}

			LeftLineImport = LineImportFromLineProperties(tableCellProperties.LeftBorderLineProperties);
			RightLineImport = LineImportFromLineProperties(tableCellProperties.RightBorderLineProperties);
			BottomLineImport = LineImportFromLineProperties(tableCellProperties.BottomBorderLineProperties);
			TopLineImport = LineImportFromLineProperties(tableCellProperties.TopBorderLineProperties);

			FillImport = FillImport.FromAnyChild(mediaStore, parentPart, tableCellProperties, false);
		}

		/// <summary>
		/// A theme line reference takes precedence over an explicit outline when both are present,
		/// and it is resolved through the theme import. With neither, or no style at all, the
		/// result is null.
		/// </summary>
		private static LineImport LineImportFromLineStyle(ThemelikeImport themelikeImport, ThemeableLineStyleType lineStyle)
		{
			if (lineStyle?.LineReference != null)
			{
				var lineReference = ThemelikeLineReference.FromLineReference(lineStyle.LineReference);
				return themelikeImport.LineImportByReference(lineReference);
			}

			if (lineStyle?.Outline != null)
			{
				return new LineImport(lineStyle.Outline);
			}

			return null;
		}

		private static LineImport LineImportFromLineProperties(LinePropertiesType lineProperties)
		{
			return lineProperties == null ? null : new LineImport(lineProperties);
		}

		/// <summary>
		/// On gives true and Off gives false; any other value, or an absent attribute, gives null.
		/// </summary>
		private static bool? BoolOrNull(BooleanStyleValues? value)
		{
			if (value == BooleanStyleValues.On)
			{
				return true;
			}

			if (value == BooleanStyleValues.Off)
			{
				return false;
			}
			return null;
		}

		/// <summary>
		/// An edge facing another cell uses the inside line when one is set, otherwise the outer
		/// edge line. A table boundary edge always uses the outer line. In a three-column table,
		/// cell 1 takes the inside vertical line on both sides. Cell 0 takes LeftLineImport on its
		/// left and the inside line on its right. The result carries no inside lines.
		/// </summary>
		public CellStyleImport SimplifiedBorders(TableDimensions tableDimensions, int cellX, int cellY)
		{
			return new CellStyleImport(
				(cellX > 0 ? InsideVerticalLineImport : null) ?? LeftLineImport,
				(cellX < (tableDimensions.ColumnCount - 1) ? InsideVerticalLineImport : null) ?? RightLineImport,
				(cellY < (tableDimensions.RowCount - 1) ? InsideHorizontalLineImport : null) ?? BottomLineImport,
				(cellY > 0 ? InsideHorizontalLineImport : null) ?? TopLineImport,
				null,
				null,
				FillImport,
				FontImport
			);
		}
    }
}
