/*
 * Immutable value pairing a cell's id with its editor bounds and table location, all set only by
 * the constructor.
 */
using System.Drawing;

namespace ElbeLia.Shapes.Controls.Tables
{
	public struct TableCellTextElement
	{
		public TableCellTextElement(string cellId, RectangleF editorBounds, TableCellLocation tableCellLocation)
		{
			CellId = cellId;
			EditorBounds = editorBounds;
			TableCellLocation = tableCellLocation;
		}

		public string CellId { get; }

		public RectangleF EditorBounds { get; }

		public TableCellLocation TableCellLocation { get; }
	}
}
