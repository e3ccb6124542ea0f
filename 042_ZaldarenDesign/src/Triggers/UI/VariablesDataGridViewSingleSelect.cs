/*
 * Shows project variables in a Metro-styled grid where one variable is selected at a time and can
 * be renamed or given a new default value. LoadVariables builds one VariableDataGridViewRow per
 * variable and sorts them with RowComparer. The sort uses the static sortingState, which all
 * instances share and which header clicks update. It then restores or resets the selection.
 * Programmatic changes run inside SuppressEdit, whose counter makes OnCellBeginEdit and
 * OnCellValidating skip their work, so moving the selection neither starts an edit nor writes
 * values. Validated edits are written to the variable inside an undo group, and OnCellPainting
 * draws every cell itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// Single-select variables grid used when a trigger action needs one variable.
/// </summary>
[DesignerCategory("")]
sealed class VariablesDataGridViewSingleSelect : DataGridView
{
    /// <summary>
    /// These four names serve as the column Name values, the resource keys in Initialize, the key
    /// stored in sortingState and the cell lookup keys in RowComparer, so all four uses must stay
    /// in step.
    /// </summary>
    private const string VariableNameColumnName = "columnName";
    private const string VariableDefaultValueColumnName = "columnDefaultValue";
    private const string VariableDataTypeColumnName = "columnType";
    private const string VariableUseCountColumnName = "columnUseCount";

    private DataGridViewTextBoxColumn columnName;
    private DataGridViewTextBoxColumn columnType;
    private DataGridViewTextBoxColumn columnDefaultValue;
    private DataGridViewTextBoxColumn columnUseCount;
    /// <summary>
    /// Supplied by the host form through Initialize; OnEnter calls it to learn whether focus
    /// arrived by Tab. It stays null until Initialize runs, and the null-conditional call then
    /// treats entry as not by Tab.
    /// </summary>
    private Func<Keys> currentFormKeyBeingProcessed;
    /// <summary>
    /// The row under the mouse, which OnCellPainting gives the hover colour. It is reset by
    /// ClearHoveredRow and by OnCellMouseLeave.
    /// </summary>
    private DataGridViewRow hoveredRow;
    /// <summary>
    /// A nesting counter rather than a flag, so nested SuppressEdit scopes, such as
    /// SelectedVariable being set inside LoadVariables, keep suppression on until the outermost
    /// scope is disposed.
    /// </summary>
    private int suppressEditCount;

    /// <summary>
    /// Static, so a sort chosen in one grid carries over to every instance and to later loads. The
    /// initial None order sorts by name ascending in RowComparer, but no header glyph is drawn for
    /// it.
    /// </summary>
    private static (string columnName, SortOrder sortOrder) sortingState = (VariableNameColumnName, SortOrder.None);

    /// <summary>
    /// Initializes a new instance of the <see cref="VariablesDataGridViewSingleSelect"/> class.
    /// </summary>
    public VariablesDataGridViewSingleSelect()
    {
        // UserPaint with double buffering pairs with OnCellPainting, which fills every cell by
        // hand and sets Handled.
        SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        InitializeComponent();
    }

    /// <summary>
    /// Occurs when the user requests that the selected variable be copied.
    /// </summary>
    public event EventHandler CopyRequested;

    /// <summary>
    /// Gets the rows currently visible in the grid.
    /// </summary>
    public IEnumerable<DataGridViewRow> VisibleRows => Rows.OfType<DataGridViewRow>().Where(row => row.Visible);

    /// <summary>
    /// Gets or sets the selected variable.
    /// </summary>
    public IVariable SelectedVariable
    {
        // Reads the first selected row only; rows that are not VariableDataGridViewRow are
        // ignored, and null is returned when nothing is selected.
        get => SelectedRows.OfType<VariableDataGridViewRow>().FirstOrDefault()?.Variable;
        set
        {
            try
            {
                // Null just clears the selection; it skips the explicit OnSelectionChanged below,
                // but Invalidate in finally still runs.
                if (value == null)
                {
                    ClearSelection();
                    return;
                }

                // Discards any pending edit before the selection moves, so text typed into the old
                // cell is not kept.
                CancelEdit();
                ClearSelection();
                // Matches by reference. When no row holds the variable, the selection stays
                // cleared but the change is still announced below.
                var row = Rows.OfType<VariableDataGridViewRow>().FirstOrDefault(row => row.Variable == value);

                if (row != null)
                {
                    // Setting CurrentCell fires OnCellEnter, which would call BeginEdit, and
                    // validation of the old cell; the suppression makes OnCellBeginEdit cancel and
                    // OnCellValidating return early.
                    using (SuppressEdit())
                    {
                        row.Selected = true;
                        // Scrolls the row into view before it becomes current.
                        FirstDisplayedCell = row.Cells[0];
                        CurrentCell = row.Cells[0];
                    }
                }

                // Raised explicitly so listeners hear about the change even when no row matched.
                OnSelectionChanged(EventArgs.Empty);
            }
            finally
            {
                // Repaints so the custom selection and focus colours from OnCellPainting match the
                // new state.
                Invalidate();
            }
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the grid is being used while adding a reference.
    /// </summary>
    public bool AddingReference { get; set; }

    /// <summary>
    /// Dispose of the object includes any resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Cleared after the base dispose so the grid no longer holds the host form's delegate.
        currentFormKeyBeingProcessed = null;
    }

    /// <summary>
    /// Create the control.
    /// </summary>
    private void InitializeComponent()
    {
        columnName = new DataGridViewTextBoxColumn();
        columnType = new DataGridViewTextBoxColumn();
        columnDefaultValue = new DataGridViewTextBoxColumn();
        columnUseCount = new DataGridViewTextBoxColumn();
        ((DataGridViewColumn)columnName).AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        ((DataGridViewColumn)columnName).FillWeight = 112.0258f;
        ((DataGridViewColumn)columnName).Name = VariableNameColumnName;
        columnName.SortMode = DataGridViewColumnSortMode.Programmatic;
        ((DataGridViewColumn)columnType).AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        ((DataGridViewColumn)columnType).FillWeight = 110f;
        ((DataGridViewColumn)columnType).Name = VariableDataTypeColumnName;
        ((DataGridViewBand)columnType).ReadOnly = true;
        columnType.SortMode = DataGridViewColumnSortMode.Programmatic;
        ((DataGridViewColumn)columnDefaultValue).AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        ((DataGridViewColumn)columnDefaultValue).FillWeight = Workspace.ZaldarenCulture == ZaldarenCultureCode.German ? 180f : 140f;
        ((DataGridViewColumn)columnDefaultValue).Name = VariableDefaultValueColumnName;
        columnDefaultValue.SortMode = DataGridViewColumnSortMode.Programmatic;
        ((DataGridViewColumn)columnUseCount).AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        ((DataGridViewColumn)columnUseCount).FillWeight = 130f;
        ((DataGridViewColumn)columnUseCount).Name = VariableUseCountColumnName;
        ((DataGridViewBand)columnUseCount).ReadOnly = true;
        columnUseCount.SortMode = DataGridViewColumnSortMode.Programmatic;
        Columns.AddRange(columnName, columnType, columnDefaultValue, columnUseCount);
        ColumnHeadersHeight = 30;
        EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
    }

    /// <summary>
    /// Initialize the control.
    /// </summary>
    public void Initialize(ComponentResourceManager resources, Func<Keys> getCurrentFormKeyBeingProcessed)
    {
        // Must be called before the grid is used: it stores the key provider and applies the
        // localized resource values saved under each column's name.
        currentFormKeyBeingProcessed = getCurrentFormKeyBeingProcessed;
        resources.ApplyResources(columnName, VariableNameColumnName);
        resources.ApplyResources(columnType, VariableDataTypeColumnName);
        resources.ApplyResources(columnDefaultValue, VariableDefaultValueColumnName);
        resources.ApplyResources(columnUseCount, VariableUseCountColumnName);
    }

    /// <summary>
    /// Load the variables.
    /// </summary>
    public void LoadVariables(IEnumerable<IVariable> variables)
    {
        // Layout is suspended while every row is rebuilt, and the finally block always resumes it.
        SuspendLayout();

        try
        {
            // Rows.Clear and the re-selection move the current cell; without suppression those
            // moves could begin edits or validate cells of rows being discarded.
            using (SuppressEdit())
            {
                // Captured before Rows.Clear, which removes the selection.
                var originalVariable = SelectedVariable;

                Rows.Clear();

                foreach (var variable in variables)
                {
                    Rows.Add(new VariableDataGridViewRow(variable));
                }

                // Applies the remembered column and order, so a reload keeps the order the user
                // last chose in any instance.
                Sort(new RowComparer(sortingState.sortOrder, sortingState.columnName));

                // Falls back to the first row when nothing was selected or the old variable is
                // missing or hidden. For example, reloading after the selected variable was
                // deleted selects the top row.
                if (originalVariable == null || VisibleRows.OfType<VariableDataGridViewRow>().All(row => row.Variable != originalVariable))
                {
                    SelectFirstRow();
                }
                else
                {
                    SelectedVariable = originalVariable;
                }
            }
        }
        finally
        {
            ResumeLayout();
        }
    }

    /// <summary>
    /// Clear the tracked hovered row without changing the selection.
    /// </summary>
    public void ClearHoveredRow()
    {
        // Called from outside when the tracked row should no longer be painted as hovered; no
        // repaint is requested here.
        hoveredRow = null;
    }

    /// <summary>
    /// Select the first row.
    /// </summary>
    public void SelectFirstRow()
    {
        // Only visible rows count, so a filtered grid selects its first shown row, not Rows[0].
        var visibleRows = VisibleRows.ToList();

        // With no visible rows, the selection is left as it is.
        if (visibleRows.Count <= 0)
        {
            return;
        }

        ClearSelection();

        using (SuppressEdit())
        {
            // Unlike the SelectedVariable setter, this selects the row without moving CurrentCell
            // or raising OnSelectionChanged explicitly.
            visibleRows[0].Selected = true;
        }
    }

    /// <summary>
    /// Select the variable at the specified row index.
    /// </summary>
    public void SetSelectedIndex(int index)
    {
        // An empty grid ignores the request instead of indexing Rows.
        if (RowCount == 0)
        {
            return;
        }

        // Clamps into 0 to RowCount - 1. With four rows, an index of 10 selects row 3 and an index
        // of -2 selects row 0; hidden rows are not skipped.
        var safeIndex = Math.Min(index, RowCount - 1);
        safeIndex = Math.Max(safeIndex, 0);

        if (Rows[safeIndex] is VariableDataGridViewRow row)
        {
            SelectedVariable = row.Variable;
        }
    }

    /// <summary>
    /// Suppresses edit validation while programmatic updates are taking place.
    /// </summary>
    private IDisposable SuppressEdit()
    {
        // Callers must dispose the result, usually with using, or the counter stays raised and
        // edits and validation remain blocked.
        suppressEditCount++;

        return System.Reactive.Disposables.Disposable.Create(() => suppressEditCount--);
    }

    /// <summary>
    /// Handle mouse wheel movement by scrolling one visible row at a time.
    /// </summary>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
        // Captured before the base scroll so the step is measured from where the wheel event
        // started, not from where the base implementation left the grid.
        var startScrollingRowIndex = FirstDisplayedScrollingRowIndex;

        base.OnMouseWheel(e);

        // A value of -1 means no row is displayed, so there is nothing to step from.
        if (startScrollingRowIndex == -1 || FirstDisplayedScrollingRowIndex == -1)
        {
            return;
        }

        var visibleRows = VisibleRows.ToList();
        // Turns the grid row index into a position among visible rows, so hidden rows are skipped.
        var firstDisplayedRow = visibleRows.IndexOf(Rows[startScrollingRowIndex]);

        // Replaces the base scroll with a one-row step. If the first displayed row is visible row
        // 5, scrolling up shows visible row 4 and scrolling down shows row 6, clamped to the first
        // and last visible rows.
        FirstDisplayedScrollingRowIndex = e.Delta > 0
            ? visibleRows[Math.Max(firstDisplayedRow - 1, 0)].Index
            : visibleRows[Math.Min(firstDisplayedRow + 1, visibleRows.Count - 1)].Index;
    }

    /// <summary>
    /// Handle hover highlighting when the mouse enters a cell.
    /// </summary>
    protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
    {
        base.OnCellMouseEnter(e);

        // Index is -1 once a row has left the grid, so a hovered row removed by a reload is
        // dropped without invalidating it.
        if (hoveredRow != null && hoveredRow.Index >= 0)
        {
            // The field is cleared before the repaint so the old row is drawn without the hover
            // colour.
            var previousHoveredRowIndex = hoveredRow.Index;
            hoveredRow = null;
            InvalidateRow(previousHoveredRowIndex);
        }

        // Header cells have RowIndex -1 and never become the hovered row.
        if (e.RowIndex >= 0)
        {
            hoveredRow = Rows[e.RowIndex];
            InvalidateRow(e.RowIndex);
        }
    }

    /// <summary>
    /// Handle the removal of hover highlighting when the mouse leaves a cell.
    /// </summary>
    protected override void OnCellMouseLeave(DataGridViewCellEventArgs e)
    {
        base.OnCellMouseLeave(e);

        if (hoveredRow != null && hoveredRow.Index >= 0)
        {
            // Repaints the old row so its hover colour goes away.
            InvalidateRow(hoveredRow.Index);
        }

        hoveredRow = null;
    }

    /// <summary>
    /// Begin editing a cell unless a reference is being added.
    /// </summary>
    protected override void OnCellEnter(DataGridViewCellEventArgs e)
    {
        base.OnCellEnter(e);

        // While a reference is being added, entering a cell only selects it, so choosing a
        // variable does not open the editor.
        if (!AddingReference)
        {
            // BeginEdit still passes through OnCellBeginEdit, which cancels for read-only cells,
            // names that cannot be renamed and suppressed updates.
            BeginEdit(false);
        }
    }

    /// <summary>
    /// Move the current cell to the selected row when entered with Tab; otherwise enter without starting an edit.
    /// </summary>
    protected override void OnEnter(EventArgs e)
    {
        // Tabbing in places the current cell on the selected row's name cell, whose OnCellEnter
        // starts an edit unless AddingReference is set.
        if (currentFormKeyBeingProcessed?.Invoke() == Keys.Tab)
        {
            var variableDataGridViewRow = SelectedRows.OfType<VariableDataGridViewRow>().FirstOrDefault();

            if (variableDataGridViewRow != null)
            {
                CurrentCell = variableDataGridViewRow.Cells[0];
            }

            base.OnEnter(e);
        }
        else
        {
            // Entering by mouse or any other key keeps suppression on, so the base handler's move
            // of the current cell does not start an edit.
            using (SuppressEdit())
            {
                base.OnEnter(e);
            }
        }
    }

    /// <summary>
    /// Paint the header, selection, and link cells manually so the grid matches Metro styling.
    /// </summary>
    protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
    {
        base.OnCellPainting(e);

        var bounds = e.CellBounds;
        var backColor = MetroTheme.ColorTable.WindowColor;
        var isSelected = e.State.HasFlag(DataGridViewElementStates.Selected);
        var cell = GetCell<DataGridViewCell>(e.ColumnIndex, e.RowIndex);

        // Background colour priority is header, then focused current cell, then selected row, then
        // hovered row, then the window colour.
        if (e.RowIndex == -1)
        {
            backColor = MetroTheme.ColorTable.WindowBorderColor;
        }
        else if (cell == CurrentCell && Focused)
        {
            // The focused current cell gets a lighter shade of the selection colour so it stands
            // out within the selected row.
            backColor = MetroTheme.ColorTable.BaseColor.Brighten(0.15f);
        }
        else if (isSelected)
        {
            backColor = MetroTheme.ColorTable.BaseColor;
        }
        else if (e.RowIndex >= 0 && hoveredRow == Rows[e.RowIndex])
        {
            backColor = MetroTheme.ColorTable.ControlHoverColor;
        }

        using (var backgroundBrush = new SolidBrush(backColor))
        {
            e.Graphics.FillRectangle(backgroundBrush, bounds);
        }

        var sortGlyphBounds = Rectangle.Empty;

        // The sort glyph is drawn only in the header of the column named in sortingState.
        if (e.RowIndex == -1 && e.ColumnIndex >= 0 && sortingState.columnName == Columns[e.ColumnIndex].Name)
        {
            // The image holds two glyphs side by side. Its left half is drawn for Descending and
            // its right half for Ascending, and nothing is drawn for None.
            using (var sortGlyphImage = StockResources.GetImage("SortUpDown.png"))
            {
                sortGlyphBounds = e.CellBounds;
                // The glyph is half the image wide and placed 16 pixels in from the cell's right
                // edge, centred vertically.
                sortGlyphBounds.Width = sortGlyphImage.Width / 2;
                sortGlyphBounds.X = e.CellBounds.Left + e.CellBounds.Width - 16;
                sortGlyphBounds.Height = sortGlyphImage.Height;
                sortGlyphBounds.Y = e.CellBounds.Top + (e.CellBounds.Height - sortGlyphImage.Height) / 2;

                if (sortingState.sortOrder == SortOrder.Ascending)
                {
                    e.Graphics.DrawImage(sortGlyphImage, sortGlyphBounds, new Rectangle(sortGlyphImage.Width / 2, 0, sortGlyphImage.Width / 2, sortGlyphImage.Height), GraphicsUnit.Pixel);
                }
                else if (sortingState.sortOrder == SortOrder.Descending)
                {
                    e.Graphics.DrawImage(sortGlyphImage, sortGlyphBounds, new Rectangle(0, 0, sortGlyphImage.Width / 2, sortGlyphImage.Height), GraphicsUnit.Pixel);
                }
            }
        }

        using (var format = new StringFormat())
        {
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;
            format.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
            format.Trimming = StringTrimming.EllipsisCharacter;

            if (sortGlyphBounds != Rectangle.Empty)
            {
                // Reserve space for the sort glyph so header text never draws underneath it.
                bounds.Width = bounds.Width - (sortGlyphBounds.Width + 2);
            }

            // The first column gets a 20-pixel text indent and the others 5. The width is cut by
            // the same amount so the text still ends inside the cell.
            var indent = e.ColumnIndex == 0 ? 20 : 5;

            bounds.Offset(indent, 0);
            bounds.Width -= indent;

            // Headers use the semibold font and data cells the symbols font, both at 13 pixels.
            var fontName = e.RowIndex == -1 ? MetroTheme.SemiBoldFontname : MetroTheme.SymbolsFontname;
            // Selected rows use white text, and link cells below override this only when not
            // selected.
            var foreColor = isSelected ? Color.White : MetroTheme.ColorTable.WindowTextColor;
            var fontStyle = FontStyle.Regular;
            var value = e.Value?.ToString() ?? string.Empty;

            // Header cells reach this switch as null from GetCell, so they keep the regular style.
            switch (cell)
            {
                case DataGridViewVariableLinkCell dataGridViewVariableLinkCell:
                    // Cells whose variable has no uses are not links and keep plain text.
                    fontStyle = dataGridViewVariableLinkCell.IsLink ? FontStyle.Underline : FontStyle.Regular;
                    foreColor = isSelected is false && dataGridViewVariableLinkCell.IsLink ? MetroTheme.ColorTable.TriggerLinkColor : foreColor;
                    break;
                case DataGridViewBuiltInValueCell:
                case DataGridRandomValueCell:
                    // Built-in and random values are shown in italics to mark them as not directly
                    // editable.
                    fontStyle = FontStyle.Italic;
                    break;
            }

            using (var foreBrush = new SolidBrush(foreColor))
            using (var font = new DeviceIndependentFont(fontName, 13f, fontStyle, GraphicsUnit.Pixel))
            {
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                e.Graphics.DrawString(value, font, foreBrush, bounds, format);
            }
        }

        // Handled stops the base grid from painting over the custom drawing.
        e.Handled = true;
    }

    /// <summary>
    /// Open variable usage details when the user clicks the use-count link cell.
    /// </summary>
    protected override void OnCellContentClick(DataGridViewCellEventArgs e)
    {
        base.OnCellContentClick(e);

        // Only a link cell with IsLink set, meaning a use count above zero, opens the usage
        // dialog; clicks on plain use-count cells do nothing.
        if (GetCell<DataGridViewVariableLinkCell>(e.ColumnIndex, e.RowIndex) is { IsLink: true } cell)
        {
            // The dialog is modal and is disposed when it closes. If no project is current, a null
            // variable list is passed.
            using (var dlg = new VariableUseDialog(cell.Variable, ProjectProvider.Current?.Variables))
            {
                dlg.ShowDialog();
            }
        }
    }

    /// <summary>
    /// Support copy shortcuts and keyboard navigation for the grid.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);

        // All shortcuts below need a current row, so an empty grid ignores them.
        if (CurrentRow != null)
        {
            if ((e.KeyCode == Keys.C) && (e.Modifiers == Keys.Control))
            {
                OnCopyRequested();
            }

            // Runs after the base handler, so Home and End end on the first cell of the first or
            // last visible row, skipping hidden rows.
            if (e.KeyData == Keys.Home)
            {
                var firstVisibleRow = VisibleRows.FirstOrDefault();

                if (firstVisibleRow != null)
                {
                    CurrentCell = firstVisibleRow.Cells[0];
                }
            }

            if (e.KeyData == Keys.End)
            {
                var firstVisibleRow = Rows.Cast<DataGridViewRow>().Where(row => row.Visible).LastOrDefault();

                if (firstVisibleRow != null)
                {
                    CurrentCell = firstVisibleRow.Cells[0];
                }
            }
        }
    }

    /// <summary>
    /// Raise the copy requested event.
    /// </summary>
    private void OnCopyRequested()
    {
        CopyRequested?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Intercept dialog keys while editing so Escape cancels, Enter commits and only valid name characters reach the name cell.
    /// Non-editing keys fall through to the base implementation.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
        // Only keys typed while a cell editor is open are filtered here; all other keys go to the
        // base implementation unchanged.
        if (EditingControl != null && CurrentCell != null)
        {
            if (keyData == Keys.Escape)
            {
                // CancelEdit restores the cell's previous value, and EndEdit then closes the
                // editor; returning true stops Escape from reaching the form.
                CancelEdit();
                EndEdit();
                return true;
            }

            if (keyData == Keys.Enter) // must allow to come through, otherwise the default does not get invoked
            {
                return base.ProcessDialogKey(keyData);
            }

            // Filtering applies only to the name column; keys in the default value editor go to
            // the base implementation.
            if (CurrentCell.ColumnIndex == columnName.Index)
            {
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    // After Control is removed, Ctrl plus a digit key compares as the plain digit.
                    // For Ctrl+5, the stripped value is D5, whose code is the character '5', so
                    // the key is eaten, while Ctrl+Minus is let through.
                    keyData = keyData & ~Keys.Control; //remove the Control modifier and compare with keyData
                    if (keyData == Keys.OemMinus)
                    {
                        return false; //allow this character
                    }

                    if (char.IsNumber((char)keyData))
                    {
                        return true; //eat this character
                    }
                }

                if (keyData == Keys.Tab)
                {
                    return base.ProcessDialogKey(keyData);
                }

                // Returning false hands these editing keys to normal processing instead of
                // treating them as dialog keys.
                if (keyData == Keys.Back || keyData == Keys.Clear || keyData == Keys.Delete)
                {
                    return false;  //allow these characters
                }
                if (char.IsPunctuation((char)keyData))
                {
                    return true;  //eat this character
                }

                // This range covers the Keys values of the OEM keys, such as OemSemicolon and
                // OemMinus, so those symbol keys are eaten.
                if ((int)keyData is >= 186 and <= 254)
                {
                    return true;
                }

                // Letters and digits fall through to the base implementation, and any other key
                // left is eaten. For example, Keys.A casts to 'A' and passes.
                if (!char.IsLetter((char)keyData) && !char.IsNumber((char)keyData))
                {
                    return true; //eat this character
                }
            }
        }

        return base.ProcessDialogKey(keyData);
    }

    /// <summary>
    /// Validate edited values before committing them back to the variable.
    /// </summary>
    protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
    {
        base.OnCellValidating(e);

        var cell = GetCell<DataGridViewCell>(e.ColumnIndex, e.RowIndex);

        // Suppressed updates and read-only cell types never write back to the variable.
        if (cell == null || suppressEditCount > 0 || cell is DataGridViewBuiltInValueCell || cell is DataGridRandomValueCell)
        {
            return;
        }

        if (e.ColumnIndex == columnName.Index)
        {
            // An empty formatted value keeps the editor open instead of committing a null name.
            if (e.FormattedValue == null)
            {
                e.Cancel = true;
                return;
            }

            var variable = ((VariableDataGridViewRow)Rows[e.RowIndex]).Variable;
            var newValue = e.FormattedValue.ToString();

            // An unchanged name skips validation and undo recording.
            if (variable != null && variable.Name != newValue)
            {
                // The new name is checked against every variable in the current project, with the
                // edited variable passed so it can be told apart from the others.
                var result = Instances.VariableValidator.ValidateName(newValue, variable, ProjectProvider.Current.Variables);

                if (result == VariableValidationResult.Valid)
                {
                    // The variable is added to the undo group before its Name changes, so the undo
                    // entry is recorded ahead of the rename.
                    using (var group = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Properties.Resources.EditVariableTransactionName))
                    {
                        group.Add(variable);
                    }

                    variable.Name = newValue;
                    CommitEdit(DataGridViewDataErrorContexts.Commit);
                    e.Cancel = false;
                }
                else
                {
                    MessageBoxEx.Show(Instances.VariableValidator.GetErrorMessageForInvalidVariableName(result, newValue));

                    // Cancel keeps the cell in edit mode after the error message. For a duplicate,
                    // the editor text is then reset to the variable's current name.
                    e.Cancel = true;

                    EndEdit();

                    if (result == VariableValidationResult.Duplicate && CurrentRow != null && cell.FormattedValue != null)
                    {
                        var textbox = EditingControl as TextBox;
                        if (textbox != null)
                        {
                            textbox.Text = variable.Name;
                        }
                    }
                }
            }
        }

        // The two column checks are independent, but a column index matches at most one of them.
        if (e.ColumnIndex == columnDefaultValue.Index)
        {
            var variable = ((VariableDataGridViewRow)Rows[e.RowIndex]).Variable;

            using (var group = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Properties.Resources.EditVariableTransactionName))
            {
                // Every validation of this column records the variable for undo, even if the value
                // did not change.
                group.Add(variable as Model.IHistoryData);
            }

            if (variable.VariableDataType == VariableDataType.Boolean)
            {
                // Boolean values are shown in the user's language, so the chosen text is
                // translated back to the English save form; no value stores the saved form of
                // false.
                variable.Value = e.FormattedValue != null ? BooleanInfo.TranslatedStringToEnglishString(e.FormattedValue.ToString()) : BooleanInfo.GetSaveAsString(Boolean.False);
            }
            else
            {
                // Other types store the edited text as it is, and a null value becomes an empty
                // string.
                variable.Value = e.FormattedValue != null ? e.FormattedValue.ToString() : string.Empty;
            }

            CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }

    /// <summary>
    /// Cancel editing for built-in or suppressed cells.
    /// </summary>
    protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
    {
        base.OnCellBeginEdit(e);

        // The rename rule is checked on the selected variable, not on the row named in the event.
        var variable = SelectedVariable;
        var cell = GetCell<DataGridViewCell>(e.ColumnIndex, e.RowIndex);

        // Editing is refused when nothing is selected, when the name column is entered for a
        // variable that cannot be renamed, when the cell shows a built-in or random value, or
        // during a suppressed update.
        if (variable == null ||
            e.ColumnIndex == columnName.Index && !variable.CanRename() ||
            (cell is DataGridViewBuiltInValueCell || cell is DataGridRandomValueCell || suppressEditCount > 0))
        {
            e.Cancel = true;
        }
    }

    /// <summary>
    /// Toggle sorting when the user clicks a header.
    /// </summary>
    protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
    {
        // The use-count column opens in descending order and every other column in ascending
        // order.
        SortOrder GetDefaultSortOrder(int columnIndex)
        {
            if (columnIndex == columnUseCount.Index)
            {
                return SortOrder.Descending;
            }

            return SortOrder.Ascending;
        }

        // None counts as ascending here, so a first click on the remembered column in the None
        // state gives Descending.
        SortOrder ReverseSortOrder(SortOrder sortOrder)
        {
            switch (sortOrder)
            {
                case SortOrder.None:
                case SortOrder.Ascending:
                    return SortOrder.Descending;
                case SortOrder.Descending:
                    return SortOrder.Ascending;
                default:
                    // The case is reached only if the value is outside the three SortOrder
                    // members.
                    throw new ArgumentOutOfRangeException(nameof(sortOrder), sortOrder, null);
            }
        }

        base.OnColumnHeaderMouseClick(e);

        var columnName = Columns[e.ColumnIndex].Name;
        // Clicking the same column reverses its order, while a new column starts at its default.
        // For example, with Name ascending, a click on Name gives descending and a click on use
        // count gives descending.
        var sortOrder = columnName == sortingState.columnName ? ReverseSortOrder(sortingState.sortOrder) : GetDefaultSortOrder(e.ColumnIndex);

        // Sorting moves rows under the current cell; suppression stops that move from starting an
        // edit.
        using (SuppressEdit())
        {
            Sort(new RowComparer(sortOrder, columnName));
        }

        // Stored after sorting in the static state, so later loads in any instance reuse this
        // column and order.
        sortingState = (columnName, sortOrder);
    }

    /// <summary>
    /// Retrieves a cell and returns null when it is not of the expected type.
    /// </summary>
    /// <typeparam name="T">The cell type to retrieve.</typeparam>
    private T GetCell<T>(int columnIndex, int rowIndex) where T : DataGridViewCell
    {
        // Negative indices mean the header row or the row header column; both yield null, as does
        // a cell of another type.
        if (columnIndex < 0 || rowIndex < 0)
        {
            return null;
        }

        return Rows[rowIndex].Cells[columnIndex] as T;
    }

    /// <summary>
    /// Link cell used for variable usage.
    /// </summary>
    sealed class DataGridViewVariableLinkCell : DataGridViewLinkCell
    {
        /// <summary>
        /// Gets the variable associated with the cell.
        /// </summary>
        public IVariable Variable { get; }

        /// <summary>
        /// Gets a value indicating whether the cell is an active link.
        /// </summary>
        public bool IsLink { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridViewVariableLinkCell"/> class.
        /// </summary>
        public DataGridViewVariableLinkCell(IVariable variable)
        {
            Variable = variable;
            // A use count of zero makes the cell plain text, with no tooltip, no click action and
            // no hover behaviour.
            IsLink = variable.UseCount > 0;
            // The use count is stored as the cell value, which RowComparer casts to int when
            // sorting by this column.
            Value = variable.UseCount;
            ActiveLinkColor = MetroTheme.ColorTable.TriggerLinkColor;
            LinkColor = MetroTheme.ColorTable.WindowTextColor;
            VisitedLinkColor = MetroTheme.ColorTable.WindowTextColor;

            if (IsLink)
            {
                ToolTipText = Properties.Resources.ClickToSeeUsageToolTip;
            }
        }

        /// <summary>
        /// Only apply the link hover behaviour when the cell is an active link.
        /// </summary>
        protected override void OnMouseMove(DataGridViewCellMouseEventArgs e)
        {
            // Base link hover handling runs only for active links, so cells with no uses do not
            // react as links when the mouse moves over them.
            if (IsLink)
            {
                base.OnMouseMove(e);
            }
        }
    }

    /// <summary>
    /// Read-only cell used for auto-assigned values.
    /// </summary>
    sealed class DataGridViewBuiltInValueCell : DataGridViewTextBoxCell
    {
        public DataGridViewBuiltInValueCell()
        {
            // Used for variables whose value cannot be edited, as chosen in CreateTypeCell;
            // OnCellBeginEdit and OnCellValidating skip it.
            Value = Properties.Resources.SetAutomatically;
        }
    }

    /// <summary>
    /// Read-only cell used for random values.
    /// </summary>
    sealed class DataGridRandomValueCell : DataGridViewTextBoxCell
    {
        public DataGridRandomValueCell(IVariable variable)
        {
            // Shows the random range formatted from the variable's minimum and maximum; the cell
            // is never edited directly.
            Value = string.Format(Properties.Resources.BetweenXandY, variable.RandomMin, variable.RandomMax);
        }
    }

    /// <summary>
    /// A grid row that represents a variable.
    /// </summary>
    sealed class VariableDataGridViewRow : DataGridViewRow
    {
        /// <summary>
        /// Gets the variable represented by the row.
        /// </summary>
        public IVariable Variable { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableDataGridViewRow"/> class.
        /// </summary>
        public VariableDataGridViewRow(IVariable variable)
        {
            Variable = variable;
            // The 30-pixel row height matches the header height set in InitializeComponent.
            Height = 30;
            // The cells are added in column order (name, type, value, use count), since
            // RowComparer and validation read them by column position and name.
            Cells.AddRange(
                new DataGridViewTextBoxCell() { Value = variable.Name, Tag = variable.Guid },
                new DataGridViewTextBoxCell { Value = VariableDataTypeInfo.GetDescription(variable.VariableDataType) },
                CreateTypeCell(variable),
                new DataGridViewVariableLinkCell(variable)
            );
        }

        /// <summary>
        /// Create the value cell for a variable based on its type.
        /// </summary>
        private static DataGridViewCell CreateTypeCell(IVariable variable)
        {
            // The editability check comes first, so a variable that cannot be edited always shows
            // the built-in cell, whatever its type.
            if (!variable.CanEdit())
            {
                return new DataGridViewBuiltInValueCell();
            }

            switch (variable.VariableDataType)
            {
                case VariableDataType.Boolean:
                    // The combo box lists the localized true and false texts, and OnCellValidating
                    // translates the chosen text back when saving.
                    var boolCell = new DataGridViewMetroComboBoxCell
                    {
                        Value = BooleanInfo.GetBoolean(variable.Value).GetLocalizedDescription(),
                        DataSource = new string[]
                        {
                            Boolean.True.GetLocalizedDescription(),
                            Boolean.False.GetLocalizedDescription()
                        }
                    };
                    return boolCell;

                case VariableDataType.String:
                    return new DataGridViewTextBoxCell
                    {
                        Value = variable.Value
                    };

                case VariableDataType.Number:
                    // Random numbers show their range instead of a single editable value.
                    if (variable.IsRandom)
                    {
                        return new DataGridRandomValueCell(variable);
                    }

                    // The stored value is parsed with the invariant culture, and an empty value
                    // shows as 0.
                    return new DataGridViewSpinButtonCell
                    {
                        Value = !string.IsNullOrEmpty(variable.Value) ? Double.Parse(variable.Value, CultureInfo.InvariantCulture) : 0
                    };
            }

            // Any data type other than Boolean, String or Number throws while the row is built.
            throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Sorts rows by the selected column and keeps the variable name as a stable secondary sort key.
    /// </summary>
    sealed class RowComparer : IComparer<DataGridViewRow>, IComparer
    {
        private readonly string columnName;
        private readonly NaturalStringComparer naturalStringComparer;
        /// <summary>
        /// None and Ascending both give a multiplier of 1, and Descending gives -1.
        /// </summary>
        public RowComparer(SortOrder sortOrder, string columnName)
        {
            this.columnName = columnName;
            naturalStringComparer = new NaturalStringComparer();

            switch (sortOrder)
            {
                case SortOrder.None:
                case SortOrder.Ascending:
                    sortOrderModifier = 1;
                    break;
                case SortOrder.Descending:
                    sortOrderModifier = -1;
                    break;
            }
        }

        /// <summary>
        /// Static, so every RowComparer shares it. Each constructor call overwrites it, and Compare
        /// uses the value from the most recent construction.
        /// </summary>
        private static int sortOrderModifier = 1;

        public int Compare(DataGridViewRow x, DataGridViewRow y)
        {
            // Null rows are ordered before the multiplier is applied, so a null row sorts first in
            // either direction.
            if (x is null && y is null)
            {
                return 0;
            }

            if (x is null)
            {
                return -1;
            }

            if (y is null)
            {
                return 1;
            }

            var compareResult = 0;

            switch (columnName)
            {
                // The three text columns compare their displayed values with the natural string
                // comparer, and null values are passed through as null.
                case VariableNameColumnName or VariableDataTypeColumnName or VariableDefaultValueColumnName:
                    compareResult = naturalStringComparer.Compare(x.Cells[columnName].Value?.ToString(), y.Cells[columnName].Value?.ToString());
                    break;

                case VariableUseCountColumnName:
                    // Use counts are compared as integers, because the link cell stores the count
                    // as its value.
                    compareResult = ((int)x.Cells[columnName].Value).CompareTo(y.Cells[columnName].Value);
                    break;
            }

            // Ties fall back to the variable name, so rows with equal use counts keep a fixed
            // order between sorts.
            if (compareResult is 0)
            {
                compareResult = naturalStringComparer.Compare(x.Cells[VariableNameColumnName].Value.ToString(), y.Cells[VariableNameColumnName].Value.ToString());
            }

            // The tie-break is multiplied too, so in descending order equal values are also
            // ordered by name descending.
            return compareResult * sortOrderModifier;
        }

        /// <summary>
        /// DataGridView.Sort takes a non-generic IComparer, so this overload forwards to the typed
        /// comparison, and any object that is not a row is treated as null.
        /// </summary>
        public int Compare(object x, object y) => Compare(x as DataGridViewRow, y as DataGridViewRow);
    }
}
