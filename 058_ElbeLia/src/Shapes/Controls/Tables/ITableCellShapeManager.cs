/*
 * Maps table cells to shapes through ShapeAt, whose create flag defaults to true, reacts to
 * finished operations, and is disposable.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using ElbeLia.Shapes.Controls.Tables.Model;
using System;

namespace ElbeLia.Shapes.Controls.Tables;

public interface ITableCellShapeManager : IDisposable
{
    void OnOperationComplete(TableOperation operation);

    IShape ShapeAt(ITableCell tableCell, bool create = true);
}
