/*
 * Exposes one table cell's text to find and replace. Search works on the plain text taken from the
 * cell's stored text, and replacements write a document's state back to the cell. The target
 * counts as valid only while the table shape is visible and the cell has plain text. Undo history
 * is recorded against the owning table shape.
 */
using Zaldaren.Design;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Shapes;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using ElbeLia.Shapes.Controls.Tables.Model;

namespace ElbeLia.Shapes.Controls.Tables;

public class TableCellFindReplaceTextTarget : IFindReplaceTextTarget
{
    private readonly ITableCell cell;
    private readonly ITableShape tableShape;

    public string DocumentState
    {
        get { return this.cell.Text; }
    }

    public IHistoryData HistoryTarget
    {
        get { return this.tableShape; }
    }

    public string PlainText
    {
        get { return TextEditor.GetPlainText(this.cell.Text); }
    }

    public bool Valid
    {
        get { return !this.tableShape.Hidden && !string.IsNullOrEmpty(this.PlainText); }
    }

    public TableCellFindReplaceTextTarget(ITableCell cell, ITableShape tableShape)
    {
        this.cell = cell;
        this.tableShape = tableShape;
    }

    public bool Select()
    {
        // The steps run in order: show the shape's slide, select only this shape, select the cell,
        // then start inline editing on it.
        FindReplaceTextHelper.ShowSlide(this.tableShape.Slide);
        this.tableShape.SelectOnly(ShapeSelectionReason.InlineEdit);
        this.tableShape.TableSelectionManager.Select(this.cell);
        this.tableShape.TableInplaceEditorManager.BeginInlineEdit(false);
        return true;
    }

    public void SetText(ITextDocument document)
    {
        this.cell.Text = document.State;
    }
}
