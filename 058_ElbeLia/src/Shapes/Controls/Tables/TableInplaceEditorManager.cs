using System;
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Shapes.Controls.Tables.Model;

namespace ElbeLia.Shapes.Controls.Tables;

/// <summary>
/// Runs the slide view's in-place text editor on the table's selected cell: the table's layer
/// takes the focus and edits the cell's text (the table shape hands the selected cell's text to
/// the editor and stores it back per cell). The cell being edited is marked, so the table's layer
/// leaves it to the live editor when it paints.
/// </summary>
public sealed class TableInplaceEditorManager : ITableInplaceEditorManager
{
    private readonly ITableShape tableShape;
    private ITableCell editedCell;

    public TableInplaceEditorManager(ITableShape tableShape)
    {
        this.tableShape = tableShape;
        // An edit that the slide view ends itself (a click on the stage, a save, another slide) unmarks the cell too.
        ((Shape)tableShape).Edited += (_, _) => EndCellEditing();
    }

    /// <summary>Selects the cell under the point (in table coordinates) and edits it.</summary>
    public void BeginInlineEdit(PointF location)
    {
        tableShape.TableSelectionManager.OnMouseSelectionChanged(location, TableSelectionUnit.Cell, TableSelectionMode.Single);
        BeginInlineEdit(false);
    }

    /// <summary>Edits the selected cell, typing the character into it.</summary>
    public void BeginInlineEdit(char c)
    {
        BeginEdit(c);
    }

    /// <summary>Edits the selected cell; with select set, the whole table is selected in the stage first.</summary>
    public void BeginInlineEdit(bool select = false)
    {
        if (select && tableShape.HasLayer && !tableShape.Layer.Selected)
        {
            tableShape.Layer.Select(true, Zaldaren.Drawing.Imaging.SelectionReason.MouseDown);
        }
        BeginEdit('\0');
    }

    private void BeginEdit(char c)
    {
        var cell = tableShape.Table.SelectedCells.FirstOrDefault();
        if (cell is null || !tableShape.HasLayer)
        {
            return;
        }
        // The table has one formatter for all its cells: the slide view keeps an edit open on it,
        // so the edited cell's text is committed before the next cell's is opened.
        CancelInplaceEdit();
        editedCell = cell;
        editedCell.Editing = true;
        tableShape.TableTextFormatterDelegate.SetContextForCell(cell);
        tableShape.Layer.InlineEdit(c, null);
    }

    /// <summary>Ends the editing in progress (its text stays as typed) and unmarks the cell.</summary>
    public void CancelInplaceEdit()
    {
        if (editedCell is null)
        {
            return;
        }
        BaseCommand.SlideView?.Commit();
        EndCellEditing();
    }

    private void EndCellEditing()
    {
        if (editedCell is not null)
        {
            editedCell.Editing = false;
            editedCell = null;
        }
    }

    /// <summary>The table offers no popup of its own while a cell is edited.</summary>
    public RibbonContextPopup GetContextPopup() => null;

    /// <summary>
    /// While a cell is edited, a change to the table may close the editor; disposing the token opens
    /// it again on the selected cell.
    /// </summary>
    public IDisposable GetInplaceEditorCaretRestoreToken(bool isEditing = true)
    {
        return new RestoreToken(this, isEditing && editedCell is not null);
    }

    /// <summary>Repaints the editing layer so the editor shows the cell's current text and bounds.</summary>
    public void RefreshInlineEditor()
    {
        if (editedCell is not null)
        {
            BaseCommand.Stage?.RefreshInlineEdit();
        }
    }

    public void Dispose()
    {
        EndCellEditing();
    }

    private sealed class RestoreToken(TableInplaceEditorManager manager, bool wasEditing) : IDisposable
    {
        public void Dispose()
        {
            if (wasEditing && manager.editedCell is null)
            {
                manager.BeginInlineEdit(false);
            }
        }
    }
}
