/*
 * Adapts one table cell to the spell checker: the cell text serves as the state, link text and
 * link clicks go to the owning table shape, and corrected text is written back to the cell inside
 * an undo group.
 */
using Zaldaren.Design;
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Spelling;

namespace ElbeLia.Shapes.Controls.Tables
{
	internal sealed class
		TableCellSpellingProvider : ITableCellSpellingProvider
	{
		#region Fields

		private readonly Model.ITableCell tableCell;
		private readonly ITableShape tableShape;

		#endregion Fields

		#region Constructors

		public TableCellSpellingProvider(ITableShape tableShape, Model.ITableCell tableCell)
		{
			this.tableShape = tableShape;
			this.tableCell = tableCell;
		}

		#endregion Constructors

		#region Properties

		public string Link => tableShape.SpellingLink;

		public string State => tableCell.Text;

		#endregion Properties

		#region Methods

		/// <summary>
		/// Adds the shape to the undo group before the cell text changes, then invalidates the
		/// shape while the group is still open.
		/// </summary>
		public void Changed(string newState)
		{
			using (var undoGroup = tableShape.UndoManager.BeginUndoGrouping(Resources.ReplaceText))
			{
				undoGroup.Add(tableShape);
				tableCell.Text = newState;
				tableShape.Invalidate();
			}
		}

		public void LinkClicked(SpellingLinkClickedEventArgs e)
		{
			tableShape.SpellingLinkClicked(e);
		}

		#endregion Methods
	}
}
