/*
 * Holds the background fill and per-region part styles of one table style, and works out the
 * effective style of any cell from them. The constructor reads the background and up to thirteen
 * region parts, leaving null for each part the style omits. CellStyle starts from the whole-table
 * part and layers bands, edge rows and columns, then corners through CellStyleImport.Inherited, so
 * a later layer overrides an earlier one property by property. It then optionally reconciles
 * borders with the four neighbours and finally blends the background beneath the fill.
 */
using Zaldaren.Design;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.Fills;
using ElbeLia.Import.PowerPoint.Media;
using ElbeLia.Import.PowerPoint.Themes;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;

namespace ElbeLia.Import.PowerPoint.Tables
{
    internal class TableCellStylesImport
    {
		/// <summary>
		/// Only a solid or gradient background has an effect; CellStyle ignores any other fill type
		/// or null.
		/// </summary>
		private FillImport BackgroundFillImport { get; }
		private CellStyleImport WholeTableCellStyleImport { get; }
		private CellStyleImport HorizontalBand1CellStyleImport { get; }
		private CellStyleImport HorizontalBand2CellStyleImport { get; }
		private CellStyleImport VerticalBand1CellStyleImport { get; }
		private CellStyleImport VerticalBand2CellStyleImport { get; }
		private CellStyleImport FirstRowCellStyleImport { get; }
		private CellStyleImport LastRowCellStyleImport { get; }
		private CellStyleImport FirstColumnCellStyleImport { get; }
		private CellStyleImport LastColumnCellStyleImport { get; }
		/// <summary>
		/// The four corner styles come from the southwest, southeast, northwest and northeast
		/// parts. Each applies only when both its row flag and its column flag are on.
		/// </summary>
		private CellStyleImport BottomLeftCellStyleImport { get; }
		private CellStyleImport BottomRightCellStyleImport { get; }
		private CellStyleImport TopLeftCellStyleImport { get; }
		private CellStyleImport TopRightCellStyleImport { get; }

		public TableCellStylesImport(
			FillImport backgroundFillImport,
			CellStyleImport wholeTableCellStyleImport,
			CellStyleImport horizontalBand1CellStyleImport,
			CellStyleImport horizontalBand2CellStyleImport,
			CellStyleImport verticalBand1CellStyleImport,
			CellStyleImport verticalBand2CellStyleImport,
			CellStyleImport firstRowCellStyleImport,
			CellStyleImport lastRowCellStyleImport,
			CellStyleImport firstColumnCellStyleImport,
			CellStyleImport lastColumnCellStyleImport,
			CellStyleImport bottomLeftCellStyleImport,
			CellStyleImport bottomRightCellStyleImport,
			CellStyleImport topLeftCellStyleImport,
			CellStyleImport topRightCellStyleImport
		) {
			BackgroundFillImport = backgroundFillImport;
			WholeTableCellStyleImport = wholeTableCellStyleImport;
			HorizontalBand1CellStyleImport = horizontalBand1CellStyleImport;
			HorizontalBand2CellStyleImport = horizontalBand2CellStyleImport;
			VerticalBand1CellStyleImport = verticalBand1CellStyleImport;
			VerticalBand2CellStyleImport = verticalBand2CellStyleImport;
			FirstRowCellStyleImport = firstRowCellStyleImport;
			LastRowCellStyleImport = lastRowCellStyleImport;
			FirstColumnCellStyleImport = firstColumnCellStyleImport;
			LastColumnCellStyleImport = lastColumnCellStyleImport;
			BottomLeftCellStyleImport = bottomLeftCellStyleImport;
			BottomRightCellStyleImport = bottomRightCellStyleImport;
			TopLeftCellStyleImport = topLeftCellStyleImport;
			TopRightCellStyleImport = topRightCellStyleImport;
		}

		public TableCellStylesImport(
			MediaStore mediaStore,
			ThemelikeImport themelikeImport,
			OpenXmlPart parentPart,
			TableStyleType tableStyleType
		) {
			BackgroundFillImport = FillImport.FromThemeableFillStyle(mediaStore, themelikeImport, parentPart, tableStyleType.TableBackground);
			WholeTableCellStyleImport = Load(tableStyleType.WholeTable);
			HorizontalBand1CellStyleImport = Load(tableStyleType.Band1Horizontal);
			HorizontalBand2CellStyleImport = Load(tableStyleType.Band2Horizontal);
			VerticalBand1CellStyleImport = Load(tableStyleType.Band1Vertical);
			VerticalBand2CellStyleImport = Load(tableStyleType.Band2Vertical);
			FirstRowCellStyleImport = Load(tableStyleType.FirstRow);
			LastRowCellStyleImport = Load(tableStyleType.LastRow);
			FirstColumnCellStyleImport = Load(tableStyleType.FirstColumn);
			LastColumnCellStyleImport = Load(tableStyleType.LastColumn);
			BottomLeftCellStyleImport = Load(tableStyleType.SouthwestCell);
			BottomRightCellStyleImport = Load(tableStyleType.SoutheastCell);
			TopLeftCellStyleImport = Load(tableStyleType.NorthwestCell);
			TopRightCellStyleImport = Load(tableStyleType.NortheastCell);

			// A missing part becomes null, which Inherited treats as adding nothing.
			CellStyleImport Load(TablePartStyleType tablePartStyleType) {
				return tablePartStyleType == null
				    ? null
				    : new CellStyleImport(mediaStore, themelikeImport, parentPart, tablePartStyleType);
			}
		}

		public CellStyleImport CellStyle(
			ColorMapImport colorMapImport,
			ISlideBase slideBase,
			TableDimensions tableDimensions,
			int cellX,
			int cellY,
			TableStyleFlags tableStyleFlags,
			bool mergeBorders = true
		) {
			// The whole-table part is the base layer and must be present, since SimplifiedBorders
			// is called on it directly.
			var cellStyleImport = WholeTableCellStyleImport;

			// Inside lines become concrete edges before any other layer is added, so band and edge
			// parts then override those edges.
			cellStyleImport = cellStyleImport.SimplifiedBorders(tableDimensions, cellX, cellY);

			if (tableStyleFlags.BandedRows)
			{
				var firstRowOffset = tableStyleFlags.FirstRow ? 1 : 0;
				// With the first row on, odd rows get band 1 and even rows band 2, so banding
				// starts at row 1 under the header. With it off, row 0 gets band 1. Row 0's band
				// style is then overridden by the first-row part when that flag is on.
				var rowBandStyleImport = cellY % 2 == firstRowOffset ? HorizontalBand1CellStyleImport : HorizontalBand2CellStyleImport;
				cellStyleImport = CellStyleImport.Inherited(cellStyleImport, rowBandStyleImport);
			}

			if (tableStyleFlags.BandedColumns)
			{
				var firstColumnOffset = tableStyleFlags.FirstColumn ? 1 : 0;
				// Column parity follows the same rule as rows: with the first column on, column 1
				// gets band 1; with it off, column 0 gets band 1.
				var columnBandStyleImport = cellX % 2 == firstColumnOffset ? VerticalBand1CellStyleImport : VerticalBand2CellStyleImport;
				cellStyleImport = CellStyleImport.Inherited(cellStyleImport, columnBandStyleImport);
			}

			var onFirstColumn = cellX == 0;
			var onLastColumn = cellX >= tableDimensions.ColumnCount - 1;
			var onFirstRow = cellY == 0;
			var onLastRow = cellY == tableDimensions.RowCount - 1;

			// Columns are layered before rows. On a cell in both the first row and the first
			// column, the first-row part therefore overrides the first-column part wherever both
			// set a property.
			if (tableStyleFlags.FirstColumn && onFirstColumn)
			{
				cellStyleImport = CellStyleImport.Inherited(cellStyleImport, FirstColumnCellStyleImport);
			}

			if (tableStyleFlags.LastColumn && onLastColumn)
			{
				cellStyleImport = CellStyleImport.Inherited(cellStyleImport, LastColumnCellStyleImport);
			}

			if (tableStyleFlags.FirstRow && onFirstRow)
			{
				cellStyleImport = CellStyleImport.Inherited(cellStyleImport, FirstRowCellStyleImport);
			}

			if (tableStyleFlags.LastRow && onLastRow)
			{
				cellStyleImport = CellStyleImport.Inherited(cellStyleImport, LastRowCellStyleImport);
			}

			// Corner parts come last, so they override both the row and column parts that meet at
			// that cell.
			if (tableStyleFlags.FirstColumn && onFirstColumn && tableStyleFlags.FirstRow && onFirstRow)
			{
				cellStyleImport = CellStyleImport.Inherited(cellStyleImport, TopLeftCellStyleImport);
			}

			if (tableStyleFlags.FirstColumn && onFirstColumn && tableStyleFlags.LastRow && onLastRow)
			{
				cellStyleImport = CellStyleImport.Inherited(cellStyleImport, BottomLeftCellStyleImport);
			}

			if (tableStyleFlags.LastColumn && onLastColumn && tableStyleFlags.FirstRow && onFirstRow)
			{
				cellStyleImport = CellStyleImport.Inherited(cellStyleImport, TopRightCellStyleImport);
			}

			if (tableStyleFlags.LastColumn && onLastColumn && tableStyleFlags.LastRow && onLastRow)
			{
				cellStyleImport = CellStyleImport.Inherited(cellStyleImport, BottomRightCellStyleImport);
			}

			// Each neighbour is computed with mergeBorders false, so the recursion stops after one
			// level and a merged call costs at most four extra unmerged computations. Cells on the
			// table boundary have no neighbour on that side and pass null. Neighbour results also
			// go through the background blend below, which changes only their fill, so their lines
			// are the same as unblended.
			if (mergeBorders)
			{
				var leftCellStyle = cellX > 0 ? CellStyle(colorMapImport, slideBase, tableDimensions, cellX - 1, cellY, tableStyleFlags, false) : null;
				var rightCellStyle = cellX < (tableDimensions.ColumnCount - 1) ? CellStyle(colorMapImport, slideBase, tableDimensions, cellX + 1, cellY, tableStyleFlags, false) : null;
				var belowCellStyle = cellY < (tableDimensions.RowCount - 1) ? CellStyle(colorMapImport, slideBase, tableDimensions, cellX, cellY + 1, tableStyleFlags, false) : null;
				var aboveCellStyle = cellY > 0 ? CellStyle(colorMapImport, slideBase, tableDimensions, cellX, cellY - 1, tableStyleFlags, false) : null;

				cellStyleImport = CellStyleImport.WithMergedBorders(cellStyleImport, leftCellStyle, rightCellStyle, belowCellStyle, aboveCellStyle);
			}

			// The background fill for the entire table is really a subtle shadow that
			//    sits ABOVE the table themelike fills but BELOW the direct fills for the
			//    cell.  That's why I'm blending the table fill with the parent style, e.g., the
			//    direct/local fills of the cell styles.
			if (BackgroundFillImport is SolidFillImport solidFillImport) {
				cellStyleImport = CellStyleImport.Blended(colorMapImport, slideBase, solidFillImport.ColorImport, cellStyleImport);
			} else if (BackgroundFillImport is GradientFillImport gradientFillImport) {
				// A gradient background is reduced to the single color WidestColorImport returns
				// before blending.
				var color = gradientFillImport.WidestColorImport();
				cellStyleImport = CellStyleImport.Blended(colorMapImport, slideBase, color, cellStyleImport);
			}

			// Without a solid or gradient background, the layered style is returned as it is.
			return cellStyleImport;
		}
    }
}
