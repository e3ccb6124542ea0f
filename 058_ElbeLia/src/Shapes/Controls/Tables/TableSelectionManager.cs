/*
 * Tracks a rectangular cell selection in a table as an anchor location and an optional end
 * location, and turns mouse hits, arrow, Tab and Escape keys and table edits into new selections.
 * Most input paths work out two corner locations and pass them to SelectCells. SelectCells sets
 * the anchor according to the mode, widens the rectangle with any merged blocks it touches, and
 * sets the cells' Selected flags on the table. The caller then usually stores the end corner. The
 * table's Selected flags and the two stored locations are both read back later, so they must be
 * changed together, and both locations are written to and read from serialization data.
 */
using System.Linq;
using CaptureResources = ElbeLia.Properties.CaptureResources;
using System;
using Zaldaren;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Shapes.Controls.Tables.Model;
using Zaldaren.Text.Forms;
using Zaldaren.Undo;

using Zaldaren.Windows.Forms;

using static Zaldaren.Design.ProjectFileBase<Zaldaren.Design.IProject>;
using System.Collections.Generic;

namespace ElbeLia.Shapes.Controls.Tables;

/// <summary>
/// Holds no selected cells itself: the cells' Selected flags live on the table obtained from the
/// provider, and only the two corner locations are kept here.
/// </summary>
internal sealed class TableSelectionManager: ITableSelectionManager
{
	#region Nested Type

	/// <summary>
	/// Pairs a column or row with its position in the table's collection, as returned by the mouse
	/// hit test.
	/// </summary>
	private sealed class TableElementInfo<T> where T : ITableUnit
	{
		#region Data Members

		public T Element { get; }

		public int Index { get; }

		#endregion

		#region Methods

		public TableElementInfo(T element, int index)
		{
			Element = element;
			Index = index;
		}

		#endregion
	}

	#region SerializationConstants Nested Type

	private static class SerializationConstants
	{
		#region Constants

		/// <summary>
		/// Key under which GetObjectData stores the end location and SetObjectData reads it back.
		/// </summary>
		public const string TableSelectionEnd = "tableSelectionEnd";

		/// <summary>
		/// Key under which GetObjectData stores the anchor location and SetObjectData reads it
		/// back.
		/// </summary>
		public const string TableSelectionOrigin = "tableSelectionOrigin";

		#endregion
	}
	#endregion

	#endregion

	#region Fields

	/// <summary>
	/// Corner last reached by a click, key or Tab; when null, CurrentSelection treats the selection
	/// as the anchor cell alone.
	/// </summary>
	private TableCellLocation? tableSelectionEnd;

	/// <summary>
	/// Anchor corner that stays fixed while a Multiple-mode selection is extended; when null,
	/// CurrentSelection is null whatever the Selected flags say.
	/// </summary>
	private TableCellLocation? tableSelectionOrigin;

	private readonly ITableObjectsProvider tableObjectsProvider;

	#endregion

	#region Properties

	/// <summary>
	/// Builds bounds from anchor to end, or one-cell bounds at the anchor when no end is stored;
	/// for example anchor (1,2) with no end gives bounds (1,2)-(1,2).
	/// </summary>
	public TableCellSelectionBounds? CurrentSelection =>
		tableSelectionOrigin.HasValue
			? tableSelectionEnd.HasValue
				? new TableCellSelectionBounds(tableSelectionOrigin.Value, tableSelectionEnd.Value)
				: new TableCellSelectionBounds(tableSelectionOrigin.Value, tableSelectionOrigin.Value)
			: null;

	/// <summary>
	/// Returns a new location with the anchor's column and row, or null when no anchor is stored.
	/// </summary>
	public TableCellLocation? SelectionOrigin =>
		this.tableSelectionOrigin.HasValue
			? new TableCellLocation(this.tableSelectionOrigin.Value.Column, this.tableSelectionOrigin.Value.Row)
			: null;

	/// <summary>
	/// Read from the provider on every access rather than cached.
	/// </summary>
	private ITable Table => tableObjectsProvider.Table;

	#endregion

	#region Methods

	public TableSelectionManager(ITableObjectsProvider tableObjectsProvider)
	{
		this.tableObjectsProvider = tableObjectsProvider;
	}

	/// <summary>
	/// The origin, end and table provider are copied, so the copy can use Table at once.
	/// </summary>
	public TableSelectionManager(TableSelectionManager other, CopyOptions copyOptions)
	{
		tableObjectsProvider = other.tableObjectsProvider;
		tableSelectionOrigin = other.tableSelectionOrigin;
		tableSelectionEnd = other.tableSelectionEnd;
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		// Both values are nullable, so an absent end or anchor is written as null.
		info.AddValue(SerializationConstants.TableSelectionEnd, tableSelectionEnd);
		info.AddValue(SerializationConstants.TableSelectionOrigin, tableSelectionOrigin);
	}

	public void SetObjectData(SerializationInfo info)
	{
		// Reads the end and then the anchor under the same keys GetObjectData writes, with null as
		// the fallback for each.
		tableSelectionEnd = info.TryGetValue<TableCellLocation?>(SerializationConstants.TableSelectionEnd, null);
		tableSelectionOrigin = info.TryGetValue<TableCellLocation?>(SerializationConstants.TableSelectionOrigin, null);
	}

	/// <summary>
	/// Drops both corners and then passes an empty set to SelectCells, which resets the table's
	/// flags and pumps a notification unless nothing was selected before.
	/// </summary>
	public void ClearSelection()
	{
		tableSelectionEnd = null;
		tableSelectionOrigin = null;

		SelectCells([]);
	}

	/// <summary>
	/// Walks the rectangle from SelectionStart to SelectionEnd inclusive, row by row, and collects
	/// each cell. It also records the origins of merged blocks that may reach past the rectangle,
	/// and appends every cell of those blocks, so the result can be larger than the rectangle and
	/// can repeat a cell. Rows and cells are indexed directly, so the bounds must lie inside the
	/// table.
	/// </summary>
	public IEnumerable<ITableCell> GetCellsWithinBounds(TableCellSelectionBounds selectionBounds)
	{
		List<ITableCell> tableCells = [];
		List<TableCellLocation> mergedCellLocations = [];

		for (int row = selectionBounds.SelectionStart.Row; row <= selectionBounds.SelectionEnd.Row; row++)
		{
			ITableRow tableRow = this.Table.Rows[row];

			for (int column = selectionBounds.SelectionStart.Column; column <= selectionBounds.SelectionEnd.Column; column++)
			{
				ITableCell tableCell = tableRow.Cells[column];

				tableCells.Add(tableCell);

				TableCellLocation currentSelectionLocation = new(column, row);

				// A merge origin spanning columns whose span runs past the right edge is kept for
				// expansion; for example column 2 with ColumnSpan 3 and SelectionEnd.Column 3
				// gives 2 + 3 = 5 > 3.
				if (tableCell.ColumnSpan > 1 && !tableCell.VerticalMerge && column + tableCell.ColumnSpan > selectionBounds.SelectionEnd.Column)
				{
					mergedCellLocations.Add(currentSelectionLocation);
				}
				else if (tableCell.RowSpan > 1 && !tableCell.HorizontalMerge && row + tableCell.RowSpan > selectionBounds.SelectionEnd.Row)
				{
					// The same test for a cell spanning rows: row 1 with RowSpan 2 and
					// SelectionEnd.Row 1 gives 3 > 1.
					mergedCellLocations.Add(currentSelectionLocation);
				}
				else if (tableCell.HorizontalMerge || tableCell.VerticalMerge)
				{
					// A cell covered by a merge is mapped back to its origin's location, which is
					// added once however many covered cells point to it.
					TableCellLocation mergeOriginLocation = DetermineMergeOriginForCell(tableCell, currentSelectionLocation);
					if (!mergedCellLocations.Contains(mergeOriginLocation))
					{
						mergedCellLocations.Add(mergeOriginLocation);
					}
				}
			}
		}

		// Duplicates between the rectangle cells and the block cells are removed later by the set
		// in SelectCells.
		tableCells.AddRange(GetCellsWithinMergedCells(mergedCellLocations));

		return tableCells;
	}

	/// <summary>
	/// Checks the four corners of the box bounding all Selected cells, so the result is true when
	/// those corners are selected even if inner cells are not. For example, Selected cells (0,0),
	/// (1,0) and (0,1) give the box (0,0)-(1,1), and since (1,1) is unselected the result is false.
	/// With an anchor stored, at least one cell must be selected, because Min and Max throw on an
	/// empty list.
	/// </summary>
	public bool IsSelectionRectangular()
	{
		if (this.CurrentSelection == null)
		{
			return false;
		}

		var selectedLocations = this.Table.SelectedCells.Select(c => this.Table.IndexOf(c)).ToList();

		int minCol = selectedLocations.Min(location => location.Column);
		int minRow = selectedLocations.Min(location => location.Row);
		int maxCol = selectedLocations.Max(location => location.Column);
		int maxRow = selectedLocations.Max(location => location.Row);

		return this.Table.ElementAt(new TableCellLocation(minCol, minRow)).Selected &&
				this.Table.ElementAt(new TableCellLocation(maxCol, minRow)).Selected &&
				this.Table.ElementAt(new TableCellLocation(minCol, maxRow)).Selected &&
				this.Table.ElementAt(new TableCellLocation(maxCol, maxRow)).Selected;
	}

	public bool OnKeyboardNavigationInEditMode(Keys keyData)
	{
		// Returns false and leaves the editor and selection untouched when no neighbouring
		// non-merged cell exists. Otherwise it cancels in-place editing before selecting the new
		// single cell, which Single mode makes the anchor, and then stores the cell as the end as
		// well.
		TableCellLocation? tableCellLocation = DetermineNextCellToSelectInEditMode(keyData);

		if (tableCellLocation == null)
		{
			return false;
		}

		tableObjectsProvider.TableInplaceEditorManager.CancelInplaceEdit();
		SelectCells(new TableCellSelectionBounds(tableCellLocation.Value, tableCellLocation.Value), TableSelectionMode.Single);
		this.tableSelectionEnd = tableCellLocation.Value;
		return true;
	}

	/// <summary>
	/// Any key other than an arrow, Tab or Escape returns false, and Escape returns true only when
	/// there was a selection to clear.
	/// </summary>
	public bool OnKeyboardSelectionChanged(Keys keyData)
	{
		if (IsArrowKey(keyData))
		{
			return OnArrowKeyPressed(keyData);
		}
		if (IsTabKey(keyData))
		{
			return OnTabKeyPressed(keyData);
		}
		return IsEscapeKey(keyData) && OnEscapeyKeyPressed();
	}

	/// <summary>
	/// Clears everything and selects the full RowSpan by ColumnSpan block of the cell's merge
	/// origin, with that origin as the anchor. For example, an origin at (1,0) with RowSpan 2 and
	/// ColumnSpan 1 selects (1,0) and (1,1). The end stays null, so callers that need one set it
	/// afterwards.
	/// </summary>
	public void Select(ITableCell cell)
	{
		this.ClearSelection();
		ITableCell mergeOrigin = this.Table.FindMergeOriginForCell(cell);
		var otgSelection = this.Table.IndexOf(mergeOrigin);

		var cellsInSelection = new List<ITableCell>();

		for (int rOffset = 0; rOffset < mergeOrigin.RowSpan; rOffset++)
		{
			for (int cOffset = 0; cOffset < mergeOrigin.ColumnSpan; cOffset++)
			{
				TableCellLocation tableCellLocation = new TableCellLocation(
					otgSelection.Column + cOffset,
					otgSelection.Row + rOffset);

				cellsInSelection.Add(this.Table.ElementAt(tableCellLocation));
			}
		}

		this.tableSelectionOrigin = otgSelection;
		this.SelectCells(cellsInSelection);
	}

	/// <summary>
	/// Applies the selection for the hit unit, then compares CurrentSelection before and after. It
	/// returns true when a selection appeared, vanished or changed bounds; a click outside every
	/// column or row changes nothing and so returns false.
	/// </summary>
	public bool OnMouseSelectionChanged(PointF mouseLocation, TableSelectionUnit tableSelectionUnit, TableSelectionMode tableSelectionMode)
	{
		TableCellSelectionBounds? priorSelectionBounds = this.CurrentSelection;

		switch (tableSelectionUnit)
		{
			case TableSelectionUnit.All:
			{
				// A table with 3 columns and 4 rows gives end (2,3). In Multiple mode an existing
				// anchor is kept, although the cells chosen still span the whole table.
				TableCellLocation origin = new TableCellLocation(0, 0);
				TableCellLocation end = new TableCellLocation(this.Table.Columns.Count - 1, this.Table.Rows.Count - 1);
				this.SelectCells(new TableCellSelectionBounds(origin, end), tableSelectionMode);
				this.tableSelectionEnd = end;
				break;
			}
			
			case TableSelectionUnit.Cell:
			{
				OnSelectCell(mouseLocation, tableSelectionMode);
				break;
			}
			
			case TableSelectionUnit.Column:
			{
				OnSelectColumn(mouseLocation, tableSelectionMode);
				break;
			}
			
			case TableSelectionUnit.Row:
			{
				OnRowSelect(mouseLocation, tableSelectionMode);
				break;
			}
		}

		TableCellSelectionBounds? currentSelectionBounds = this.CurrentSelection;

		if (currentSelectionBounds.HasValue != priorSelectionBounds.HasValue)
		{
			return true;
		}

		if (priorSelectionBounds == null)
		{
			return false;
		}

		var currentValue = currentSelectionBounds.GetValueOrDefault();
		var priorValue = priorSelectionBounds.GetValueOrDefault();

		return currentValue != priorValue;
	}

	[SuppressMessage("ReSharper", "SwitchStatementHandlesSomeKnownEnumValuesWithDefault")]
	public void UpdateSelectionForOperation(TableOperation operation, TableOperationDirection direction)
	{
		switch (operation)
		{
			case TableOperation.DeleteColumn:
			case TableOperation.DeleteRow:
			case TableOperation.DistributeColumns:
			case TableOperation.DistributeRows:
			case TableOperation.InsertColumn:
			case TableOperation.InsertRow:
			case TableOperation.MergeCells:
			case TableOperation.Paste:
			case TableOperation.SelectionChange:
			case TableOperation.SplitCells:
				UpdateSelection(operation, direction);
				break;
		}
	}

	private void UpdateSelection(TableOperation operation, TableOperationDirection direction)
	{
		// The notification is raised before the selection is adjusted, for every operation that
		// reaches this method.
		Command.NotifyShapeSelectionChanged();

		switch (operation)
		{
			case TableOperation.SplitCells:
			{
				// Needs a stored anchor. Every Selected cell outside the rows and columns of the
				// current bounds is unselected by setting its flag directly, without going through
				// SelectCells, so no notification is pumped. The bounds must also fit inside the
				// table for the ranges to be taken.
				var selectionBounds = this.CurrentSelection!.Value;

				IEnumerable<ITableCell> currentCellSelection = this.Table.Rows
					.GetRange(selectionBounds.SelectionStart.Row, selectionBounds.RowCount)
					.SelectMany(row => row.Cells.GetRange(selectionBounds.SelectionStart.Column, selectionBounds.ColumnCount));

				foreach (ITableCell unselectedCell in this.Table.SelectedCells.Except(currentCellSelection))
				{
					unselectedCell.Selected = false;
				}

				break;
			}
			case TableOperation.InsertColumn:
			case TableOperation.InsertRow:
				// Rebuilds both corners and the merged blocks from the table's Selected flags
				// rather than shifting the stored locations.
				this.UpdateSelectionForInsertOperation();
				break;

			case TableOperation.DeleteColumn:
			case TableOperation.DeleteRow:
				this.ClearSelection();
				break;

			// Reached by MergeCells, Paste, SelectionChange and the two Distribute operations;
			// nothing changes when no anchor is stored or the operation is a Distribute one.
			default:
				if (this.tableSelectionOrigin == null ||
					operation == TableOperation.DistributeColumns ||
					operation == TableOperation.DistributeRows ||
					(operation == TableOperation.InsertRow && direction != TableOperationDirection.Above) ||
					(direction == TableOperationDirection.Above && operation != TableOperation.InsertRow) ||
					(operation == TableOperation.InsertColumn && direction != TableOperationDirection.Left) ||
					(direction == TableOperationDirection.Left && operation != TableOperation.InsertColumn))
				{
					break;
				}

				switch (direction)
				{
					case TableOperationDirection.Above:
						this.tableSelectionOrigin = new TableCellLocation(this.tableSelectionOrigin.Value.Column, this.tableSelectionOrigin.Value.Row + 1);
						this.tableSelectionEnd = this.tableSelectionEnd == null
							? null
							: new TableCellLocation(this.tableSelectionEnd.Value.Column, this.tableSelectionEnd.Value.Row + 1);
						break;

					case TableOperationDirection.Left:
						this.tableSelectionOrigin = new TableCellLocation(this.tableSelectionOrigin.Value.Column + 1, this.tableSelectionOrigin.Value.Row);
						this.tableSelectionEnd = this.tableSelectionEnd == null
							? null
							: new TableCellLocation(this.tableSelectionEnd.Value.Column + 1, this.tableSelectionEnd.Value.Row);
						break;
				}

				break;
		}
	}

	/// <summary>
	/// Replaces the anchor only; the end and the cells' Selected flags are left as they are.
	/// </summary>
	public void UpdateSelectionOrigin(TableCellLocation? tableCellLocation)
	{
		this.tableSelectionOrigin = tableCellLocation;
	}

	private TableCellLocation DetermineMergeOriginForCell(ITableCell tableCell, TableCellLocation tableCellLocation)
	{
		// The location is passed along with the cell, and the origin found is turned back into a
		// location.
		ITableCell originCell = this.Table.FindMergeOriginForCell(tableCell, tableCellLocation);
		return this.Table.IndexOf(originCell);
	}

	/// <summary>
	/// Steps one cell in the arrow's direction from the end, or from the anchor when no end is
	/// stored, and ignores merges. At a table edge it returns null: for example Up from row 0 gives
	/// null, and Right from (1,2) in a 4-column table gives (2,2). With no end stored, an anchor
	/// must be stored.
	/// </summary>
	private TableCellLocation? DetermineNextCellToSelect(Keys keyData)
	{
		// Gets the current selected location for the tableSelectionEnd if available; otherwise, tableSelectionOrigin
		TableCellLocation lastCellSelectedLocation = this.tableSelectionEnd ?? this.tableSelectionOrigin!.Value;

		// Normalizes the key data (Should already be normalized, but checking again to be safe)
		Keys lookupKeyData = keyData & ~Keys.Modifiers;

		// Up key press
		if (lookupKeyData == Keys.Up && lastCellSelectedLocation.Row > 0)
		{
			return new TableCellLocation(lastCellSelectedLocation.Column, lastCellSelectedLocation.Row - 1);
		}

		// Down key press
		if (lookupKeyData == Keys.Down && lastCellSelectedLocation.Row < this.Table.Rows.Count - 1)
		{
			return new TableCellLocation(lastCellSelectedLocation.Column, lastCellSelectedLocation.Row + 1);
		}

		// Left key press
		if (lookupKeyData == Keys.Left && lastCellSelectedLocation.Column > 0)
		{
			return new TableCellLocation(lastCellSelectedLocation.Column - 1, lastCellSelectedLocation.Row);
		}

		// Right key press
		if (lookupKeyData == Keys.Right && lastCellSelectedLocation.Column < this.Table.Columns.Count - 1)
		{
			return new TableCellLocation(lastCellSelectedLocation.Column + 1, lastCellSelectedLocation.Row);
		}

		return null;
	}

	/// <summary>
	/// Moves only among non-merged cells, starting from the merge origin of the current cell. Up
	/// and Down pick the neighbouring entry in that column's list; for example, with the list
	/// (1,0), (1,2), (1,3), Up from (1,2) gives (1,0). Up or Down with no such neighbour yields
	/// null. Left and Right pick the neighbouring entry in AllCells order.
	/// </summary>
	private TableCellLocation? DetermineNextCellToSelectInEditMode(Keys keyData)
	{
		// Gets the origin cell of the merge if available; otherwise, the merge origin will be the original cell
		ITableCell originCell = this.Table.FindMergeOriginForCell(this.tableSelectionEnd ?? this.tableSelectionOrigin!.Value);

		// Gets the locations of all the non-merged cells in the table
		List<TableCellLocation> allNonMergeCells = this.Table.AllCells.WhereNotMerged().Select(cell => this.Table.IndexOf(cell)).ToList();

		// Determines the original origin cell after merges are accounted for
		TableCellLocation lastCellSelectedLocation = this.Table.IndexOf(originCell);

		// Normalizes the key data (Should already be normalized, but checking again to be safe)
		Keys lookupKeyData = keyData & ~Keys.Modifiers;

		// Checks for up or down arrow keys first
		if (lookupKeyData is Keys.Down or Keys.Up)
		{
			// Filters the non-merged cells to only the cells in the same column
			List<TableCellLocation> allNonMergeCellsForColumn = allNonMergeCells
				.Where(location => location.Column == lastCellSelectedLocation.Column)
				.ToList();

			// Checks if there are cells in the same column; otherwise, moves to the left or right
			if (allNonMergeCellsForColumn.Count > 1)
			{
				// Gets the index of the resolved cell location within the non-merged cells of its column
				var tableCellLocationIndex = allNonMergeCellsForColumn.IndexOf(lastCellSelectedLocation);

				// Checks for up arrow key
				if (lookupKeyData == Keys.Up && tableCellLocationIndex > 0)
				{
					return allNonMergeCellsForColumn[tableCellLocationIndex - 1];
				}

				// Checks for down arrow key
				if (lookupKeyData == Keys.Down && tableCellLocationIndex < allNonMergeCellsForColumn.Count - 1)
				{
					return allNonMergeCellsForColumn[tableCellLocationIndex + 1];
				}
			}
		}

		// Gets the index of the resolved cell location that is contained in all the non-merged cell list
		var indexOfLastCellSelectedInOriginalList = allNonMergeCells.IndexOf(lastCellSelectedLocation);

		// Checks for left arrow key
		if (lookupKeyData == Keys.Left && indexOfLastCellSelectedInOriginalList > 0)
		{
			return allNonMergeCells[indexOfLastCellSelectedInOriginalList - 1];
		}

		// Checks for right arrow key
		if (lookupKeyData == Keys.Right && indexOfLastCellSelectedInOriginalList < allNonMergeCells.Count - 1)
		{
			return allNonMergeCells[indexOfLastCellSelectedInOriginalList + 1];
		}

		return null;
	}

	/// <summary>
	/// Lists every cell of each recorded block, handling the blocks in row order. For example, an
	/// origin at (0,1) with RowSpan 2 and ColumnSpan 2 gives (0,1), (1,1), (0,2) and (1,2).
	/// Overlapping blocks repeat cells.
	/// </summary>
	private IEnumerable<ITableCell> GetCellsWithinMergedCells(IList<TableCellLocation> mergedCellLocations)
	{
		// Do nothing if there are no merged cells
		if (!mergedCellLocations.Any())
		{
			return Enumerable.Empty<ITableCell>();
		}

		List<ITableCell> tableCells = [];

		foreach (TableCellLocation mergeOriginLocation in mergedCellLocations.OrderBy(location => location.Row))
		{
			ITableCell mergeOrigin = this.Table.Rows[mergeOriginLocation.Row].Cells[mergeOriginLocation.Column];

			for (int row = mergeOriginLocation.Row; row < mergeOriginLocation.Row + mergeOrigin.RowSpan; row++)
			{
				ITableRow tableRow = this.Table.Rows[row];

				for (int column = mergeOriginLocation.Column;
					column < mergeOriginLocation.Column + mergeOrigin.ColumnSpan;
					column++)
				{
					tableCells.Add(tableRow.Cells[column]);
				}
			}
		}

		return tableCells;
	}

	/// <summary>
	/// Scans rows top to bottom and cells left to right and returns the first Selected cell. The
	/// mouse handlers use it as the anchor when none is stored.
	/// </summary>
	private TableCellLocation? GetFirstCellWithSelection()
	{
		for (int row = 0; row < this.Table.Rows.Count; row++)
		{
			ITableRow tableRow = this.Table.Rows[row];

			for (int column = 0; column < tableRow.Cells.Count; column++)
			{
				ITableCell tableCell = tableRow.Cells[column];

				if (tableCell.Selected)
				{
					return new TableCellLocation(column, row);
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Adds up each element's Dimension until the running total reaches the coordinate. For
	/// example, widths 10, 20 and 30 with X = 25 give totals 10 and 30, so index 1 is returned. Any
	/// value up to the first total, negatives included, hits index 0, and a value beyond the grand
	/// total gives null.
	/// </summary>
	private static TableElementInfo<T>? GetTableElementAtRelativeMouseLocation<T>(IReadOnlyList<T> elementCollection, float relativeMouseLocation) where T : ITableUnit
	{
		float decimalWidthProcessed = 0;
		for (int i = 0; i < elementCollection.Count; i++)
		{
			float dimension = elementCollection[i].Dimension;
			decimalWidthProcessed += dimension;
			if (!(relativeMouseLocation <= decimalWidthProcessed))
			{
				continue;
			}

			return new TableElementInfo<T>(elementCollection[i], i);
		}

		return null;
	}

	/// <summary>
	/// Masking off Keys.Modifiers drops Shift, Control and Alt, so Shift+Up still counts as an
	/// arrow; the Escape and Tab checks below mask the same way.
	/// </summary>
	private static bool IsArrowKey(Keys keyData)
	{
		Keys keyCode = keyData & ~Keys.Modifiers;

		return keyCode is Keys.Up or Keys.Down or Keys.Left or Keys.Right;
	}

	private static bool IsEscapeKey(Keys keyData)
	{
		Keys keyCode = keyData & ~Keys.Modifiers;
		return keyCode == Keys.Escape;
	}

	private static bool IsTabKey(Keys keyData)
	{
		Keys keyCode = keyData & ~Keys.Modifiers;
		return keyCode == Keys.Tab;
	}

	/// <summary>
	/// Returns false when Control or Alt is held or no cell is selected. A plain arrow clears the
	/// selection and returns true. With Shift, the end moves one cell and the rectangle from the
	/// fixed anchor, which must be stored, to that cell is reselected; at a table edge nothing
	/// changes, but true is still returned.
	/// </summary>
	private bool OnArrowKeyPressed(Keys keyData)
	{
		// Normalizes the key data by stripping out all keys except the modifiers
		Keys modifiers = keyData & Keys.Modifiers;

		// Selection should not change when the Control or Alt key is pressed or nothing is selected
		if ((modifiers & (Keys.Control | Keys.Alt)) != 0 || !this.Table.SelectedCells.Any())
		{
			return false;
		}

		if (modifiers == Keys.None)
		{
			ClearSelection();
			return true;
		}

		TableCellLocation? locationToSelect = DetermineNextCellToSelect(keyData);

		if (locationToSelect != null)
		{
			SelectCells(new TableCellSelectionBounds(this.tableSelectionOrigin!.Value, (TableCellLocation)locationToSelect), TableSelectionMode.Multiple);
			this.tableSelectionEnd = locationToSelect;
		}

		return true;
	}

	private bool OnEscapeyKeyPressed()
	{
		// Returns true only when there was a selection to clear.
		if (CurrentSelection != null)
		{
			ClearSelection();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Finds the edited or selected cell in the row-by-row list of non-merged cell locations and
	/// moves one entry forward, or back with Shift. A location missing from the list gives index
	/// -1, so Tab lands on the first entry and Shift+Tab wraps to the last.
	/// </summary>
	private bool OnTabKeyPressed(Keys keyData)
	{
		// Determines the text cell being edited; otherwise, the last selected cell
		ITableCell? tableCellBeingEdited = this.tableObjectsProvider.TableTextFormatterDelegate.CellBeingEdited ??
			this.Table.SelectedCells.WhereNotMerged().LastOrDefault();

		if (tableCellBeingEdited == null)
		{
			return false;
		}

		// Kept as a function so the list can be rebuilt after the row insert below changes the
		// table.
		Func<IList<TableCellLocation>> getLocations = () =>
			this.Table.Rows
				.SelectMany(row => row.Cells.WhereNotMerged().Select(cell => this.Table.IndexOf(cell)))
				.ToList();

		IList<TableCellLocation> cellLocationList = getLocations();

		TableCellLocation tableCellBeingEditedLocation = this.Table.IndexOf(tableCellBeingEdited);

		var index = cellLocationList.IndexOf(tableCellBeingEditedLocation) + ((keyData & Keys.Shift) != Keys.Shift
			? 1
			: -1);

		// Wrap around to the last cell if tabbing backwards from the first cell
		if (index < 0)
		{
			index = cellLocationList.Count - 1;
		}

		// If on the last cell and pressing tab, insert a new row and then selecting the first
		// cell in the new row
		if (index >= cellLocationList.Count)
		{
			// The table shape is registered with the undo group before the insert, so the new row
			// is recorded under the insert-row label. For example, with six entries and the sixth
			// being edited, index 6 triggers this insert.
			using (var beginUndoGrouping = this.tableObjectsProvider.TableShape.UndoManager
				.BeginUndoGrouping(CaptureResources.Resources.TablesInsertRow))
			{
				beginUndoGrouping.Add(this.tableObjectsProvider.TableShape);
				((ITableShape)this.tableObjectsProvider).InsertRow(false);
			}

			cellLocationList = getLocations();

			// Clamps the index in case the insert added no new non-merged locations.
			if (index >= cellLocationList.Count)
			{
				index = cellLocationList.Count - 1;
			}
		}

		TableCellLocation cellLocation = cellLocationList[index];

		// Select expands merges and sets the anchor but leaves the end null, so the end is stored
		// afterwards.
		Select(this.Table.ElementAt(cellLocation));
		this.tableSelectionEnd = cellLocation;

		return true;
	}

	/// <summary>
	/// Ignores a click that misses every column or every row. Single mode starts the rectangle at
	/// the clicked cell; Multiple mode starts at the stored anchor, else the first Selected cell,
	/// else the clicked cell.
	/// </summary>
	private void OnSelectCell(PointF mouseLocation, TableSelectionMode tableSelectionMode)
	{
		TableElementInfo<ITableColumn>? column = GetTableElementAtRelativeMouseLocation(this.Table.Columns, mouseLocation.X);

		if (column == null)
		{
			return;
		}

		TableElementInfo<ITableRow>? row = GetTableElementAtRelativeMouseLocation(this.Table.Rows, mouseLocation.Y);

		if (row == null)
		{
			return;
		}

		TableCellLocation? origin = this.tableSelectionOrigin ?? GetFirstCellWithSelection();

		TableCellLocation end = new TableCellLocation(column.Index, row.Index);

		TableCellLocation newSelectionOrigin = tableSelectionMode == TableSelectionMode.Single ? end : origin ?? end;

		SelectCells(new TableCellSelectionBounds(newSelectionOrigin, end), tableSelectionMode);
		this.tableSelectionEnd = end;
	}

	/// <summary>
	/// Selects the whole clicked column from row 0 to the last row. In Multiple mode the rectangle
	/// runs from the anchor down to the bottom of that column; for example, anchor (0,2) and column
	/// 3 in a 5-row table give (0,2)-(3,4).
	/// </summary>
	private void OnSelectColumn(PointF mouseLocation, TableSelectionMode selectionMode)
	{
		TableElementInfo<ITableColumn>? column = GetTableElementAtRelativeMouseLocation(this.Table.Columns, mouseLocation.X);

		if (column == null)
		{
			return;
		}

		TableCellLocation? origin = this.tableSelectionOrigin ?? GetFirstCellWithSelection();

		TableCellLocation columnHeaderLocation = new TableCellLocation(column.Index, 0);
		TableCellLocation newSelectionOrigin = selectionMode == TableSelectionMode.Single ? columnHeaderLocation : origin ?? columnHeaderLocation;
		TableCellLocation newSelectionEnd = new TableCellLocation(column.Index, this.Table.Rows.Count - 1);

		SelectCells(new TableCellSelectionBounds(newSelectionOrigin, newSelectionEnd), selectionMode);
		this.tableSelectionEnd = newSelectionEnd;
	}

	/// <summary>
	/// Selects the clicked row up to its last cell, using that row's own cell count for the end
	/// column; Multiple mode extends from the anchor as in the column case.
	/// </summary>
	private void OnRowSelect(PointF mouseLocation, TableSelectionMode tableSelectionMode)
	{
		TableElementInfo<ITableRow>? row = GetTableElementAtRelativeMouseLocation(this.Table.Rows, mouseLocation.Y);

		if (row == null)
		{
			return;
		}

		TableCellLocation? origin = this.tableSelectionOrigin ?? GetFirstCellWithSelection();

		TableCellLocation rowLocation = new TableCellLocation(0, row.Index);
		TableCellLocation newSelectionOrigin = tableSelectionMode == TableSelectionMode.Single ? rowLocation : origin ?? rowLocation;
		TableCellLocation newSelectionEnd = new TableCellLocation(row.Element.Cells.Count - 1, row.Index);

		SelectCells(new TableCellSelectionBounds(newSelectionOrigin, newSelectionEnd), tableSelectionMode);
		this.tableSelectionEnd = newSelectionEnd;
	}

	/// <summary>
	/// Single mode always resets the anchor to SelectionStart, while Multiple mode only fills it
	/// when it is empty; other modes leave it alone.
	/// </summary>
	private void SelectCells(TableCellSelectionBounds selectionBounds, TableSelectionMode tableSelectionMode)
	{
		if (tableSelectionMode == TableSelectionMode.Single)
		{
			this.tableSelectionOrigin = selectionBounds.SelectionStart;
		}

		if (tableSelectionMode == TableSelectionMode.Multiple)
		{
			this.tableSelectionOrigin = this.tableSelectionOrigin ?? selectionBounds.SelectionStart;
		}

		SelectCells(GetCellsWithinBounds(selectionBounds));
	}

	/// <summary>
	/// Removes duplicates first. When the set equals the current selection, it returns before
	/// resetting anything, so nothing is pumped. Otherwise it clears every flag, sets the new ones
	/// and pumps one notification.
	/// </summary>
	private void SelectCells(IEnumerable<ITableCell> cellsToSelect)
	{
		// Determines if the cells to select need to be updated or if nothing has changed between
		// the currently selected cells and the ones we are potentially updating
		HashSet<ITableCell> cellsToSelectSet = [.. cellsToSelect];

		// No update if the selected cells would stay the same
		if (new HashSet<ITableCell>(this.Table.SelectedCells).SetEquals(cellsToSelectSet))
		{
			return;
		}

		// Clears all existing selection and updates the selected cells
		this.Table.ResetCellSelection();

		foreach (ITableCell tableCell in cellsToSelectSet)
		{
			tableCell.Selected = true;
		}

		this.tableObjectsProvider.TableNotificationPump.Pump();
	}

	/// <summary>
	/// Takes the anchor and end from the first and last entries of the table's SelectedCells order.
	/// It then reselects those cells together with every cell of each merged block they touch,
	/// whether the cell is a spanning origin or a covered cell mapped back to its origin. At least
	/// one cell must be selected, because First throws on an empty list.
	/// </summary>
	private void UpdateSelectionForInsertOperation()
	{
		List<ITableCell> selectedCells = this.Table.SelectedCells.ToList();

		this.tableSelectionOrigin = this.Table.IndexOf(selectedCells.First());
		this.tableSelectionEnd = this.Table.IndexOf(selectedCells.Last());

		List<TableCellLocation> mergedCellLocations = selectedCells
			.Where(cell => cell.RowSpan > 1 || cell.ColumnSpan > 1)
			.Select(cell => this.Table.IndexOf(cell))
			.ToList();

		foreach (ITableCell mergedCell in selectedCells.Where(cell => cell.HorizontalMerge || cell.VerticalMerge))
		{
			TableCellLocation mergeOriginLocation = DetermineMergeOriginForCell(mergedCell, this.Table.IndexOf(mergedCell));
			if (!mergedCellLocations.Contains(mergeOriginLocation))
			{
				mergedCellLocations.Add(mergeOriginLocation);
			}
		}

		SelectCells(selectedCells.Union(GetCellsWithinMergedCells(mergedCellLocations)));
	}
	#endregion
}
