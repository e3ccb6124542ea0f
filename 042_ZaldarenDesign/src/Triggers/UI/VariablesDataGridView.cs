/*
 * Shows a set of variables in an owner-drawn grid with one row per variable: name, data type,
 * default value and a use count that opens a usage dialog when nonzero. Initialize has to run
 * before any name is validated or a use-count link is clicked, because both paths call the
 * variables function it stores. LoadVariables rebuilds every row, sorts them by the sort state
 * shared through a static field, and then restores the previous selection or selects the first
 * visible row. An edit starts as soon as a cell becomes current, each key is filtered in
 * ProcessDialogKey, and OnCellValidating writes accepted names and values to the variable after
 * adding it to an undo group. A counter raised by SuppressEdit blocks editing and validation while
 * selection, focus or sorting changes in code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// Grid whose rows are VariableDataGridViewRow instances; OnCellPainting draws every cell itself,
/// and the sorted column and order sit in a static field, so every instance of the grid shares
/// them.
/// </summary>
[DesignerCategory("")]
internal sealed class VariablesDataGridView : DataGridView
{
    /// <summary>
    /// These column names serve as resource keys in Initialize, as the keys RowComparer uses to
    /// look up cells and as the cases it switches on, so all three uses must stay in step.
    /// </summary>
    private const string VariableNameColumnName = "columnName";
    private const string VariableDefaultValueColumnName = "columnDefaultValue";
    private const string VariableDataTypeColumnName = "columnType";
    private const string VariableUseCountColumnName = "columnUseCount";

    private DataGridViewTextBoxColumn columnName = null!;
    private DataGridViewTextBoxColumn columnType = null!;
    private DataGridViewTextBoxColumn columnDefaultValue = null!;
    private DataGridViewTextBoxColumn columnUseCount = null!;

    /// <summary>
    /// Returns the key the hosting form is processing; OnEnter compares it with Tab. When it is
    /// null, OnEnter treats every entry as not coming from Tab.
    /// </summary>
    private Func<Keys>? currentFormKeyBeingProcessed;
    /// <summary>
    /// Supplies the full variable set to name validation and to the usage dialog; only Initialize
    /// sets it, and Dispose clears it.
    /// </summary>
    private Func<IVariables>? getVariablesForValidation;
    /// <summary>
    /// Static, so the sort column and order outlive a reload and are shared by all grids. The start
    /// value names the name column with SortOrder.None, which makes RowComparer keep whatever
    /// direction its static modifier already holds.
    /// </summary>
    private static (string, SortOrder) sortingState = (VariableNameColumnName, SortOrder.None);
    /// <summary>
    /// Row under the mouse, drawn with the hover color; it is cleared when the mouse leaves a cell
    /// and by ClearHoveredRow.
    /// </summary>
    private DataGridViewRow? hoveredRow;

    /// <summary>
    /// Depth of open SuppressEdit scopes. While it is above zero, OnCellBeginEdit cancels every
    /// edit and OnCellValidating skips all checks.
    /// </summary>
    private int suppressEditCount;
    public event EventHandler? CopyRequested;

    /// <summary>
    /// Rows whose Visible is false are skipped, so Home, End, wheel scrolling and SelectFirstRow
    /// only ever land on shown rows.
    /// </summary>
    public IEnumerable<DataGridViewRow> VisibleRows => Rows.OfType<DataGridViewRow>().Where(row => row.Visible);

    /// <summary>
    /// Counts the selection again on each read; OnCellBeginEdit uses it to refuse edits while more
    /// than one row is selected.
    /// </summary>
    public bool MultipleVariablesSelected => SelectedVariables.Count() > 1;

    public IEnumerable<IVariable?> SelectedVariables
    {
        // Only rows of the nested row type count, and the Variable they yield may be null.
        get => SelectedRows.OfType<VariableDataGridViewRow>().Select(row => row.Variable);
        set
        {
            try
            {
                // A null or empty set only clears the selection; the explicit OnSelectionChanged
                // call and the scrolling below are skipped, while the finally block still
                // repaints.
                if (value == null || !value.Any())
                {
                    ClearSelection();
                    return;
                }

                // The pending edit is cancelled before the selection is cleared, so a half-typed
                // value is dropped rather than validated.
                CancelEdit();
                ClearSelection();

                // Lookup by hash set keeps matching each row cheap; duplicate variables in the
                // input collapse into one.
                var variables = new HashSet<IVariable?>(value);

                var selected = Rows.OfType<VariableDataGridViewRow>().Where(row => variables.Contains(row.Variable)).ToList();

                if (selected.Any())
                {
                    // Setting CurrentCell fires OnCellEnter, which calls BeginEdit; under this
                    // scope OnCellBeginEdit cancels that edit.
                    using (SuppressEdit())
                    {
                        var first = selected.First();
                        // The first match is scrolled to the top and made current; the matching
                        // rows are marked selected only after that.
                        FirstDisplayedCell = first.Cells[0];
                        CurrentCell = first.Cells[0];

                        foreach (var item in selected)
                        {
                            item.Selected = true;
                        }
                    }
                }

                // Raised even when no row matched, so listeners also learn that the selection is
                // now empty.
                OnSelectionChanged(EventArgs.Empty);
            }
            finally
            {
                // Always repaints, early return included, because selection colors come only from
                // the custom painting.
                Invalidate();
            }
        }
    }

    /// <summary>
    /// While true, entering a cell does not start an edit.
    /// </summary>
    public bool AddingReference { get; set; }

    public VariablesDataGridView()
    {
        // With user painting and double buffering on, OnCellPainting draws each cell and marks it
        // handled.
        SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);

        InitializeComponent();
    }

    /// <summary>
    /// The host's delegates are dropped after the base disposal, so the grid keeps no reference to
    /// them.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        currentFormKeyBeingProcessed = null;
        getVariablesForValidation = null;
    }

    /// <summary>
    /// Builds the four columns in the order the cells of VariableDataGridViewRow are created. Type
    /// and use count are read-only, and every column sorts programmatically, so header clicks sort
    /// only through OnColumnHeaderMouseClick. The default-value column gets a wider fill weight
    /// under French culture.
    /// </summary>
    private void InitializeComponent()
    {
        columnName = new DataGridViewTextBoxColumn();
        columnType = new DataGridViewTextBoxColumn();
        columnDefaultValue = new DataGridViewTextBoxColumn();
        columnUseCount = new DataGridViewTextBoxColumn();

        // 
        // columnName
        // 
        columnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        columnName.FillWeight = 112.0258f;
        columnName.Name = VariableNameColumnName;
        columnName.SortMode = DataGridViewColumnSortMode.Programmatic;
        // 
        // columnType
        // 
        columnType.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        columnType.FillWeight = 110f;
        columnType.Name = VariableDataTypeColumnName;
        columnType.ReadOnly = true;
        columnType.SortMode = DataGridViewColumnSortMode.Programmatic;
        // 
        // columnDefaultValue
        // 
        columnDefaultValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        columnDefaultValue.FillWeight = Workspace.ZaldarenCulture == ZaldarenCultureCode.French ? 180F : 140F;
        columnDefaultValue.Name = VariableDefaultValueColumnName;
        columnDefaultValue.SortMode = DataGridViewColumnSortMode.Programmatic;
        //
        // columnUseCount
        //
        columnUseCount.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        columnUseCount.FillWeight = 130f;
        columnUseCount.Name = VariableUseCountColumnName;
        columnUseCount.ReadOnly = true;
        columnUseCount.SortMode = DataGridViewColumnSortMode.Programmatic;
        //
        // variablesDataGridView
        //
        Columns.AddRange(columnName, columnType, columnDefaultValue, columnUseCount);
        ColumnHeadersHeight = 30;
        EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;

    }

    /// <summary>
    /// The validation function is required and throws when null; the key function may be null.
    /// Column headers are read from the resources under the column names.
    /// </summary>
    public void Initialize(ComponentResourceManager resources, Func<Keys> getCurrentFormKeyBeingProcessed, Func<IVariables> getVariablesForValidationFunc)
    {
        currentFormKeyBeingProcessed = getCurrentFormKeyBeingProcessed;
        getVariablesForValidation = getVariablesForValidationFunc ?? throw new ArgumentNullException(nameof(getVariablesForValidationFunc));

        resources.ApplyResources(columnName, VariableNameColumnName);
        resources.ApplyResources(columnType, VariableDataTypeColumnName);
        resources.ApplyResources(columnDefaultValue, VariableDefaultValueColumnName);
        resources.ApplyResources(columnUseCount, VariableUseCountColumnName);
    }

    /// <summary>
    /// Captures the selected and the visible variables before the rows are cleared. The old
    /// selection comes back only if it was non-empty and every selected variable sat in a visible
    /// row; otherwise the first visible row is selected. Example: with A selected and shown,
    /// reloading A, B and C selects A again; with A hidden, the first visible row after sorting is
    /// selected.
    /// </summary>
    public void LoadVariables(IEnumerable<IVariable> variables)
    {
        SuspendLayout();

        try
        {
            // The scope lasts for the whole reload, selection restore included, so no cell opens
            // an editor or runs validation while the rows are rebuilt.
            using var _ = SuppressEdit();

            var selectedVariables = new HashSet<IVariable>(SelectedVariables);
            var visibleVariables = new HashSet<IVariable?>(VisibleRows.OfType<VariableDataGridViewRow>().Select(row => row.Variable));

            Rows.Clear();

            foreach (var variable in variables)
            {
                Rows.Add(new VariableDataGridViewRow(variable));
            }

            // The shared sort state is applied again, so a reload keeps the order set by the last
            // header click.
            Sort(new RowComparer(sortingState.Item2, sortingState.Item1));

            if (selectedVariables.Any() && !selectedVariables.Any(var => !visibleVariables.Contains(var)))
            {
                SelectedVariables = selectedVariables;
            }
            else
            {
                SelectFirstRow();
            }
        }
        finally
        {
            ResumeLayout();
        }
    }

    public void ClearHoveredRow()
    {
        hoveredRow = null;
    }

    /// <summary>
    /// Does nothing when no row is visible; otherwise clears the selection and selects the first
    /// visible row in display order, with edits suppressed.
    /// </summary>
    public void SelectFirstRow()
    {
        var visibleRows = VisibleRows.ToList();

        if (visibleRows.Count <= 0)
        {
            return;
        }

        ClearSelection();

        using var _ = SuppressEdit();
        visibleRows[0].Selected = true;
    }

    /// <summary>
    /// Clamps the index into the row range: with 5 rows, 7 selects row 4 and -2 selects row 0.
    /// Hidden rows are not skipped, and a row of another type is ignored.
    /// </summary>
    public void SetSelectedIndex(int index)
    {
        if (RowCount == 0) return;

        var newIndex = Math.Min(index, RowCount - 1);
        newIndex = Math.Max(newIndex, 0);

        if (Rows[newIndex] is VariableDataGridViewRow row)
        {
            SetSelectedVariable(row.Variable);
        }
    }

    /// <summary>
    /// The array is never empty, so a null variable still takes the full selection path and matches
    /// rows whose Variable is null.
    /// </summary>
    public void SetSelectedVariable(IVariable? variable)
    {
        SelectedVariables = new[] { variable };
    }

    /// <summary>
    /// Each call raises the counter and returns a scope that lowers it once when disposed, so
    /// nested scopes stack; a scope that is never disposed leaves editing blocked.
    /// </summary>
    private IDisposable SuppressEdit()
    {
        suppressEditCount++;

        return Disposable.Create(() => suppressEditCount--);
    }

    /// <summary>
    /// Lets the base scroll first, then resets the top row so that each wheel event moves exactly
    /// one visible row from where it started. A positive delta moves up and any other delta moves
    /// down, clamped to the first and last visible rows. Example: starting at visible row 3, a
    /// positive delta shows visible row 2 at the top.
    /// </summary>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
        var startScrollingRowIndex = FirstDisplayedScrollingRowIndex;

        base.OnMouseWheel(e);

        // -1 means no row is displayed, either before or after the base scroll.
        if (startScrollingRowIndex == -1 || FirstDisplayedScrollingRowIndex == -1) return;

        var visibleRows = VisibleRows.ToList();
        // The grid index is turned into a position among visible rows, so hidden rows are stepped
        // over.
        var firstDisplayedRowIndex = visibleRows.IndexOf(Rows[startScrollingRowIndex]);

        FirstDisplayedScrollingRowIndex = e.Delta > 0 ? visibleRows[Math.Max(firstDisplayedRowIndex - 1, 0)].Index : visibleRows[Math.Min(firstDisplayedRowIndex + 1, visibleRows.Count - 1)].Index;
    }

    protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
    {
        base.OnCellMouseEnter(e);

        // The previous row's index is checked because a row removed from the grid reports -1; it
        // is repainted once hoveredRow is cleared, so it loses the highlight.
        if (hoveredRow != null && hoveredRow.Index >= 0)
        {
            var hoveredRowIndex = hoveredRow.Index;
            hoveredRow = null;
            InvalidateRow(hoveredRowIndex);
        }

        // Header cells report row -1, so entering a header clears the hover without setting a new
        // one.
        if (e.RowIndex >= 0)
        {
            hoveredRow = Rows[e.RowIndex];
            InvalidateRow(e.RowIndex);
        }
    }

    protected override void OnCellMouseLeave(DataGridViewCellEventArgs e)
    {
        base.OnCellMouseLeave(e);

        if (hoveredRow != null && hoveredRow.Index >= 0)
        {
            InvalidateRow(hoveredRow.Index);
        }
        hoveredRow = null;
    }

    /// <summary>
    /// Starts editing whenever a cell becomes current, unless AddingReference is set;
    /// OnCellBeginEdit can still cancel it.
    /// </summary>
    protected override void OnCellEnter(DataGridViewCellEventArgs e)
    {
        base.OnCellEnter(e);

        if (!AddingReference)
        {
            BeginEdit(false);
        }
    }

    /// <summary>
    /// When focus arrives by Tab, the first selected variable row's first cell becomes current and
    /// the resulting edit may start. Any other entry runs the base handler under suppression, so
    /// gaining focus alone does not open an editor.
    /// </summary>
    protected override void OnEnter(EventArgs e)
    {
        if (currentFormKeyBeingProcessed?.Invoke() == Keys.Tab)
        {
            if (SelectedRows.OfType<VariableDataGridViewRow>().FirstOrDefault() is { } firstSelectedRow)
            {
                CurrentCell = firstSelectedRow.Cells[0];
            }

            base.OnEnter(e);
        }
        else
        {
            using (SuppressEdit())
            {
                base.OnEnter(e);
            }
        }
    }

    /// <summary>
    /// Draws each cell in full and sets Handled, so the base draws nothing. Background priority:
    /// header, then the current cell while focused (a brightened base color), then selected, then
    /// hovered, and otherwise the window color.
    /// </summary>
    protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
    {
        base.OnCellPainting(e);

        var cellBounds = e.CellBounds;
        var background = MetroTheme.ColorTable.WindowColor;

        var isSelected = e.State.HasFlag(DataGridViewElementStates.Selected);
        // Header cells have a negative index and give null here.
        var cell = GetCell<DataGridViewCell>(e.ColumnIndex, e.RowIndex);

        if (e.RowIndex == -1)
        {
            background = MetroTheme.ColorTable.WindowBorderColor;
        }
        else if (cell == CurrentCell && Focused)
        {
            background = MetroTheme.ColorTable.BaseColor.Brighten(0.15F);
        }
        else if (isSelected)
        {
            background = MetroTheme.ColorTable.BaseColor;
        }
        else if (e.RowIndex >= 0 && hoveredRow == Rows[e.RowIndex])
        {
            background = MetroTheme.ColorTable.ControlHoverColor;
        }

        using var backBrush = new SolidBrush(background);

        e.Graphics?.FillRectangle(backBrush, cellBounds);

        var sortRectangle = Rectangle.Empty;

        // Only the header of the sorted column gets an arrow: half the image's width is drawn, the
        // right half for ascending and the left half for descending, and nothing for None. It sits
        // 16 pixels in from the right edge, centered vertically.
        if (e.RowIndex == -1 && e.ColumnIndex >= 0 && sortingState.Item1 == Columns[e.ColumnIndex].Name)
        {
            using var sortImage = StockResources.GetImage("SortUpDown.png");
            sortRectangle = e.CellBounds;
            sortRectangle.Width = sortImage.Width / 2;
            sortRectangle.X = (e.CellBounds.Left + e.CellBounds.Width) - 16;
            sortRectangle.Height = sortImage.Height;
            sortRectangle.Y = e.CellBounds.Top + ((e.CellBounds.Height - sortImage.Height) / 2);

            if (sortingState.Item2 == SortOrder.Ascending)
            {
                e.Graphics?.DrawImage(sortImage, sortRectangle, new Rectangle(sortImage.Width / 2, 0, sortImage.Width / 2, sortImage.Height), GraphicsUnit.Pixel);
            }
            else if (sortingState.Item2 == SortOrder.Descending)
            {
                e.Graphics?.DrawImage(sortImage, sortRectangle, new Rectangle(0, 0, sortImage.Width / 2, sortImage.Height), GraphicsUnit.Pixel);
            }
        }

        using var stringFormat = new StringFormat();
        stringFormat.Alignment = StringAlignment.Near;
        stringFormat.LineAlignment = StringAlignment.Center;
        stringFormat.FormatFlags = StringFormatFlags.LineLimit | StringFormatFlags.NoWrap;
        stringFormat.Trimming = StringTrimming.EllipsisCharacter;

        // The text area loses the arrow width plus 2 pixels, so the text does not run under the
        // arrow.
        if (sortRectangle != Rectangle.Empty)
        {
            cellBounds.Width -= sortRectangle.Width + 2;
        }

        // The first column is indented 20 pixels and the rest 5; the width shrinks by the same
        // amount, so the text keeps the same right edge.
        var paddingLeft = e.ColumnIndex != 0 ? 5 : 20;

        cellBounds.Offset(paddingLeft, 0);
        cellBounds.Width -= paddingLeft;

        var fontName = e.RowIndex != -1 ? MetroTheme.SymbolsFontname
                                        : MetroTheme.SemiBoldFontname;

        var color = !isSelected ? MetroTheme.ColorTable.WindowTextColor : Color.White;

        var fontStyle = FontStyle.Regular;

        var text = e.Value?.ToString() ?? string.Empty;

        // A link cell with a nonzero use count is underlined and drawn in the link color unless
        // selected; built-in and random value cells are drawn in italics.
        if (cell is DataGridViewVariableLinkCell linkCell)
        {

            fontStyle = linkCell.IsLink ? FontStyle.Underline : FontStyle.Regular;
            color = !isSelected && linkCell.IsLink ? MetroTheme.ColorTable.TriggerLinkColor : color;
        }
        else if (cell is DataGridViewBuiltInValueCell || cell is DataGridRandomValueCell)
        {
            fontStyle = FontStyle.Italic;
        }

        using var brush = new SolidBrush(color);

        using var font = new DeviceIndependentFont(fontName, 13F, fontStyle, GraphicsUnit.Pixel, 1);
        e.Graphics?.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        e.Graphics?.DrawString(text, font, brush, cellBounds, stringFormat);

        e.Handled = true;
    }

    /// <summary>
    /// Only a link cell with a nonzero use count opens the modal usage dialog, with the variable
    /// and the full set from the Initialize function. Header clicks give a null cell and do
    /// nothing.
    /// </summary>
    protected override void OnCellContentClick(DataGridViewCellEventArgs e)
    {
        base.OnCellContentClick(e);

        if (GetCell<DataGridViewVariableLinkCell>(e.ColumnIndex, e.RowIndex) is {IsLink: true } linkCell)
        {
            using var dialog = new VariableUseDialog(linkCell.Variable, getVariablesForValidation!());
            dialog.ShowDialog();
        }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // Runs after the base handler, and only while there is a current row.
        base.OnKeyDown(e);

        if (CurrentRow != null)
        {
            if (e.KeyData == (Keys.Control | Keys.C))
            {
                OnCopyRequested();
            }

            // Home and End go to the first or last visible row rather than the first or last row
            // in the grid.
            if (e.KeyData == Keys.Home)
            {
                if (VisibleRows.FirstOrDefault() is { } firstRow)
                {
                    CurrentCell = firstRow.Cells[0];
                }
            }

            if (e.KeyData == Keys.End)
            {
                if (VisibleRows.LastOrDefault() is { } lastRow)
                {
                    CurrentCell = lastRow.Cells[0];
                }
            }

            // KeyCode ignores modifiers, so Backspace with any modifier held acts as Delete.
            if (e.KeyCode == Keys.Back)
            {
                ProcessDeleteKey(Keys.Delete);
            }
        }
    }

    private void OnCopyRequested()
    {
        CopyRequested?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Filters keys only while a cell is being edited. Returning true consumes a key; returning
    /// false passes it on to normal handling instead of the grid's dialog-key processing. Escape
    /// cancels the edit and leaves edit mode, and Enter goes to the base handler.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
        if (EditingControl != null && CurrentCell != null)
        {
            if (keyData == Keys.Escape)
            {
                CancelEdit();
                EndEdit();
                return true;
            }

            if (keyData == Keys.Enter)
            {
                return base.ProcessDialogKey(keyData);
            }

            // In the name column, shifted keys are checked with Shift removed: code 189 passes on
            // and digit keys are consumed, so Shift plus 1 is dropped. Unshifted keys go through
            // the checks that follow.
            if (CurrentCell.ColumnIndex == columnName.Index)
            {
                // This handles scenario
                // -Edit a variable name, len it be mystr
                // -Select the last char in that string
                // -Press shift and the minus char
                // -Hit enter. It will commit the argument
                if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    keyData &= ~Keys.Shift;

                    if ((int)keyData == 189)
                    {
                        return false;
                    }

                    if (char.IsNumber((char)keyData))
                    {
                        return true;
                    }
                }

                if (keyData == Keys.Tab)
                {
                    return base.ProcessDialogKey(keyData);
                }

                // Backspace, Clear and Delete pass on to the editor so text can still be erased.
                if (keyData is Keys.Back or Keys.Clear or Keys.Delete)
                {
                    return false;
                }

                // Keys whose code, read as a char, is punctuation, keys coded 186 to 254, and keys
                // that are neither letter nor digit are consumed. An unshifted 189 therefore falls
                // in the range and is dropped.
                if (char.IsPunctuation((char)keyData))
                {
                    return true;
                }

                if ((int)keyData >= 186 && (int)keyData <= 254)
                {
                    return true;
                }

                if (!char.IsLetter((char)keyData) && !char.IsNumber((char)keyData))
                {
                    return true;
                }
            }

            // In the default-value column, keys whose code falls in the char surrogate range pass
            // on to the editor.
            if (CurrentCell.ColumnIndex == columnDefaultValue.Index)
            {
                if (char.IsSurrogate((char)keyData))
                {
                    return false;
                }
            }
        }

        return base.ProcessDialogKey(keyData);
    }

    /// <summary>
    /// Skips header, built-in and random cells and all checks while suppressed, and cancels a null
    /// formatted value. For the name and default value, text equal to the stored value is accepted
    /// without checks. A valid change adds the variable to an undo group, closes the group, then
    /// assigns and commits. An invalid one shows the validator's message, cancels and ends the
    /// edit.
    /// </summary>
    protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
    {
        base.OnCellValidating(e);

        var cell = GetCell<DataGridViewCell>(e.ColumnIndex, e.RowIndex);

        if (cell == null || suppressEditCount > 0 || cell is DataGridViewBuiltInValueCell || cell is DataGridRandomValueCell)
        {
            return;
        }

        if (e.FormattedValue == null)
        {
            e.Cancel = true;
            return;
        }

        // A row with no variable is accepted without checks.
        if (((VariableDataGridViewRow)Rows[e.RowIndex]).Variable is not { } variable)
        {
            return;
        }

        if (e.ColumnIndex == columnName.Index)
        {
            var text = e.FormattedValue.ToString();

            if (variable.Name != text)
            {
                var result = Instances.VariableValidator.ValidateName(text, variable, getVariablesForValidation!());

                if (result is VariableValidationResult.Valid)
                {
                    using (var undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Properties.Resources.EditVariableTransactionName))
                    {
                        undoGroup.Add(variable);
                    }

                    variable.Name = text!;
                    CommitEdit(DataGridViewDataErrorContexts.Commit);

                    e.Cancel = false;
                    return;
                }

                _ = MessageBoxEx.Show(Instances.VariableValidator.GetErrorMessageForInvalidVariableName(result, text));

                e.Cancel = true;
                EndEdit();

                // For a duplicate name, an editing text box gets the variable's current name back.
                if (result == VariableValidationResult.Duplicate)
                {
                    if (CurrentRow != null && cell.FormattedValue != null)
                    {
                        if (EditingControl is TextBox textBox)
                        {
                            textBox.Text = variable.Name;
                        }
                    }
                }
            }
        }

        if (e.ColumnIndex == columnDefaultValue.Index)
        {
            var text = e.FormattedValue.ToString();

            if (variable.DefaultValue != text)
            {
                var result = Instances.VariableValidator.ValidateDefaultValue(text);

                if (result is VariableValidationResult.Valid)
                {
                    using (var undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Properties.Resources.EditVariableTransactionName))
                    {
                        undoGroup.Add(variable);
                    }

                    // Boolean choices are shown localized, so the chosen text is turned back
                    // through BooleanInfo before it is stored; other types store the text as it
                    // stands.
                    if (variable.VariableDataType == VariableDataType.Boolean)
                    {
                        variable.Value = e.FormattedValue != null ? BooleanInfo.TranslatedStringToEnglishString(e.FormattedValue.ToString()!) : BooleanInfo.GetSaveAsString(Boolean.False);
                    }
                    else
                    {
                        variable.Value = e.FormattedValue != null ? e.FormattedValue.ToString()! : string.Empty;
                    }

                    CommitEdit(DataGridViewDataErrorContexts.Commit);

                    e.Cancel = false;
                    return;
                }

                _ = MessageBoxEx.Show(Instances.VariableValidator.GetErrorMessageForInvalidVariableDefaultValue(result, text));

                e.Cancel = true;
                EndEdit();
            }
        }
    }

    /// <summary>
    /// Cancels when the row has no variable, when the name column is edited on a variable that
    /// cannot be renamed, when the cell is a built-in or random value, when more than one row is
    /// selected, or while suppressed.
    /// </summary>
    protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
    {
        base.OnCellBeginEdit(e);
        var cell = GetCell<DataGridViewCell>(e.ColumnIndex, e.RowIndex);

        if (((VariableDataGridViewRow)Rows[e.RowIndex]).Variable is not { } variable)
        {
            e.Cancel = true;
            return;
        }

        if ((e.ColumnIndex == columnName.Index && !variable.CanRename())
            || cell is DataGridViewBuiltInValueCell || cell is DataGridRandomValueCell
            || MultipleVariablesSelected
            || suppressEditCount > 0)
        {
            e.Cancel = true;
        }
    }

    /// <summary>
    /// Clicking the sorted column reverses its order, and None counts as ascending, so it becomes
    /// descending. Another column starts ascending, except use count, which starts descending.
    /// Example: name ascending, click name to get descending, then click use count to get use count
    /// descending. The sort runs suppressed, and the state is stored only afterwards.
    /// </summary>
    protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
    {
        SortOrder GetDefaultSortOrder(int columnIndex)
        {
            if (columnIndex == columnUseCount.Index)
            {
                return SortOrder.Descending;
            }

            return SortOrder.Ascending;
        }

        SortOrder ReverseSortOrder(SortOrder sortOrder)
        {
            return sortOrder switch
            {
                SortOrder.None or SortOrder.Ascending => SortOrder.Descending,
                SortOrder.Descending => SortOrder.Ascending,
                _ => throw new ArgumentOutOfRangeException(nameof(sortOrder), sortOrder, null)
            };
        }

        base.OnColumnHeaderMouseClick(e);
        var newSortedColumnName = Columns[e.ColumnIndex].Name;

        var newSortOrder = newSortedColumnName == sortingState.Item1
            ? ReverseSortOrder(sortingState.Item2)
            : GetDefaultSortOrder(e.ColumnIndex);

        using (SuppressEdit())
        {
            Sort(new RowComparer(newSortOrder, newSortedColumnName));
        }

        sortingState = (newSortedColumnName, newSortOrder);
    }

    /// <summary>
    /// Negative indexes, as for headers, give null, and so does a cell of another type through the
    /// as cast.
    /// </summary>
    private T? GetCell<T>(int columnIndex, int rowIndex) where T : DataGridViewCell
    {
        if (columnIndex < 0 || rowIndex < 0)
        {
            return default;
        }

        return Rows[rowIndex].Cells[columnIndex] as T;
    }

    /// <summary>
    /// Builds its cells in column order: the name tagged with the variable's Guid, the type
    /// description, the value cell from CreateTypeCell, and the use-count link.
    /// </summary>
    private sealed class VariableDataGridViewRow : DataGridViewRow
    {
        public IVariable? Variable { get; }

        public VariableDataGridViewRow(IVariable? variable)
        {
            Variable = variable;
            Height = 30;

            Cells.AddRange(
                new DataGridViewTextBoxCell {Value = variable.Name, Tag = variable.Guid},
                new DataGridViewTextBoxCell {Value = VariableDataTypeInfo.GetDescription(variable.VariableDataType)},
                CreateTypeCell(variable),
                new DataGridViewVariableLinkCell(variable)
            );
        }

        /// <summary>
        /// A variable that cannot be edited gets a fixed resource text. Otherwise booleans get a
        /// combo box of localized true and false, strings a text box, random numbers a min to max
        /// text, and other numbers a spin cell parsed with invariant culture, or 0 when empty. Any
        /// other data type throws.
        /// </summary>
        private static DataGridViewCell CreateTypeCell(IVariable variable)
        {
            if (!variable.CanEdit())
            {
                return new DataGridViewBuiltInValueCell();
            }

            switch (variable.VariableDataType)
            {
                case VariableDataType.Boolean:
                    return new DataGridViewMetroComboBoxCell
                    {
                        Value = CommonUtils.GetLocalizedDescription(BooleanInfo.GetBoolean(variable.Value)),
                        DataSource = new[]
                        {
                            CommonUtils.GetLocalizedDescription(Boolean.True),
                            CommonUtils.GetLocalizedDescription(Boolean.False),
                        }
                    };
                case VariableDataType.String:
                    return new DataGridViewTextBoxCell
                    {
                        Value = variable.Value
                    };
                case VariableDataType.Number:
                    if (variable.IsRandom)
                    {
                        return new DataGridRandomValueCell(variable);
                    }

                    return new DataGridViewSpinButtonCell
                    {
                        Value = !string.IsNullOrEmpty(variable.Value) ? double.Parse(variable.Value, CultureInfo.InvariantCulture) : 0,
                    };

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    /// <summary>
    /// IsLink and the count shown are fixed when the cell is built, so a changed use count appears
    /// only after the rows are rebuilt.
    /// </summary>
    private sealed class DataGridViewVariableLinkCell : DataGridViewLinkCell
    {
        public IVariable? Variable { get; }

        public bool IsLink { get; }

        public DataGridViewVariableLinkCell(IVariable variable)
        {
            Variable = variable;
            IsLink = variable.UseCount > 0;
            Value = variable.UseCount;
            ActiveLinkColor = MetroTheme.ColorTable.TriggerLinkColor;
            LinkColor = MetroTheme.ColorTable.WindowTextColor;
            VisitedLinkColor = MetroTheme.ColorTable.WindowTextColor;

            if (IsLink)
            {
                ToolTipText = Properties.Resources.ClickToSeeUsageToolTip;
            }
        }

        protected override void OnMouseMove(DataGridViewCellMouseEventArgs e)
        {
            // Mouse moves reach the base link handling only when the count is nonzero, so an
            // unused count gets no link hover.
            if (IsLink)
            {
                base.OnMouseMove(e);
            }
        }
    }

    private sealed class DataGridViewBuiltInValueCell : DataGridViewTextBoxCell
    {
        public DataGridViewBuiltInValueCell()
        {
            Value = Properties.Resources.SetAutomatically;
        }
    }

    private sealed class DataGridRandomValueCell : DataGridViewTextBoxCell
    {
        public DataGridRandomValueCell(IVariable variable)
        {
            Value = string.Format(Properties.Resources.BetweenXandY, variable.RandomMin, variable.RandomMax);
        }
    }

    /// <summary>
    /// Compares by the named column, using natural string order for text columns and int order for
    /// the use count, then breaks ties by name. The result is multiplied by the direction, so ties
    /// flip too in descending order. The direction is a static field set in the constructor, and
    /// SortOrder.None leaves whatever value it already holds.
    /// </summary>
    private sealed class RowComparer : IComparer<DataGridViewRow>, IComparer
    {
        private static int sortOrderModifier = 1;
        private readonly string columnName;
        private readonly NaturalStringComparer naturalStringComparer;

        public RowComparer(SortOrder sortOrder, string columnName)
        {
            this.columnName = columnName;
            naturalStringComparer = new NaturalStringComparer();

            if (sortOrder == SortOrder.Ascending)
            {
                sortOrderModifier = 1;
            }
            else if(sortOrder == SortOrder.Descending)
            {
                sortOrderModifier = -1;
            }
        }

        public int Compare(DataGridViewRow? x, DataGridViewRow? y)
        {
            if (x == null && y == null)
            {
                return 0;
            }

            // Null rows come first, and these early returns are not flipped by the direction.
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            int returnVal = 0;

           switch (columnName)
            {
               case VariableNameColumnName:
               case VariableDataTypeColumnName:
               case VariableDefaultValueColumnName:
                   returnVal = naturalStringComparer.Compare(x.Cells[columnName].Value?.ToString(), y.Cells[columnName].Value?.ToString());
                   break;
               case VariableUseCountColumnName:
                   // Use-count cells hold the int UseCount stored by the link cell, so the
                   // unboxing cast matches.
                   returnVal = ((int)x.Cells[columnName].Value).CompareTo(y.Cells[columnName].Value);
                   break;
            }

            if (returnVal == 0)
            {
                returnVal = naturalStringComparer.Compare(x.Cells[VariableNameColumnName].Value.ToString(), y.Cells[VariableNameColumnName].Value.ToString());
            }

            return returnVal * sortOrderModifier;
        }

        /// <summary>
        /// Non-generic form used by DataGridView.Sort; arguments that are not rows become null and
        /// sort first.
        /// </summary>
        public int Compare(object? x, object? y) => Compare(x as DataGridViewRow, y as DataGridViewRow);
    }
}
