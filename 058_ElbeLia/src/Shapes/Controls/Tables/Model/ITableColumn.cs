using System;

namespace ElbeLia.Shapes.Controls.Tables.Model;

/// <summary>
/// A column of a table; its dimension is the column's width.
/// </summary>
public interface ITableColumn : ITableUnit, ICloneable
{
}
