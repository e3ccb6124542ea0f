/*
 * Cloneable table row with a dimension and read-only cells, plus cell insertion and deletion by
 * index.
 */
using System;
using System.Collections.Generic;
namespace ElbeLia.Shapes.Controls.Tables.Model;

public interface ITableRow : ITableUnit, ICloneable
{
    IReadOnlyList<ITableCell> Cells { get; }

    void DeleteCells(int index, int count);

    void InsertCells(int index, IEnumerable<ITableCell> collection);
}
