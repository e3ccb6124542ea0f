using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using ElbeLia.Shapes.Controls.Tables.Model;

namespace ElbeLia.Shapes.Controls.Tables;

/// <summary>
/// Keeps one text box per table cell, made when first asked for: it carries the cell's text, alt
/// text and accessibility, and lies over the cell's text area on the slide, so that what works on
/// shapes (translation, search, publishing's alt text and tab order, fitting a row to its text)
/// works on a cell. The text boxes belong to no slide's shape list; after each table operation they
/// follow their cells, and the ones of cells that are gone are dropped.
/// </summary>
public sealed class TableCellShapeManager : ITableCellShapeManager
{
    private readonly ITableShape tableShape;
    private readonly Dictionary<ITableCell, TextBox> shapesByCell = new();

    public TableCellShapeManager(ITableShape tableShape)
    {
        this.tableShape = tableShape;
    }

    public IShape ShapeAt(ITableCell tableCell, bool create = true)
    {
        if (tableCell is null)
        {
            return null;
        }
        if (!shapesByCell.TryGetValue(tableCell, out var textBox))
        {
            if (!create)
            {
                return null;
            }
            textBox = ShapeFactory.Create<TextBox>(shape => shape.Initialize((ISlideBase)null));
            shapesByCell[tableCell] = textBox;
            Update(tableCell, textBox);
        }
        return textBox;
    }

    public void OnOperationComplete(TableOperation operation)
    {
        var cells = new HashSet<ITableCell>(tableShape.Table.AllCells);
        foreach (var cell in shapesByCell.Keys.ToList())
        {
            if (!cells.Contains(cell))
            {
                shapesByCell[cell].Dispose();
                shapesByCell.Remove(cell);
            }
        }
        foreach (var pair in shapesByCell)
        {
            Update(pair.Key, pair.Value);
        }
    }

    private void Update(ITableCell tableCell, TextBox textBox)
    {
        if (textBox.EditText != tableCell.Text)
        {
            textBox.EditText = tableCell.Text;
        }
        textBox.AltText = tableCell.AltText;
        textBox.IsAccessible = tableCell.IsAccessible;

        var textElement = tableShape.TablePaintElementCalculator?.TableCellTextElements.Where(element => element.CellId == tableCell.UniqueKey).Select(element => (TableCellTextElement?)element).FirstOrDefault();
        if (textElement is { } element)
        {
            var bounds = element.EditorBounds;
            var table = tableShape.Location;
            textBox.Location = new System.Drawing.RectangleF(table.X + bounds.X, table.Y + bounds.Y, bounds.Width, bounds.Height);
        }
    }

    public void Dispose()
    {
        foreach (var textBox in shapesByCell.Values)
        {
            textBox.Dispose();
        }
        shapesByCell.Clear();
    }
}
