namespace Zaldaren.ContentLibrary.View.Internal;

using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// A TableLayoutPanel control that can create table layers.
/// </summary>
internal interface ITable
{
    /// <summary>
    /// Gets all the layers created in the table panel.
    /// </summary>
    IEnumerable<ITableLayer> Layers { get; }

    /// <summary>
    /// Gets the size of the client.
    /// </summary>
    Size ClientSize { get; }

    /// <summary>
    /// Gets or sets the number of columns shown in the table panel.
    /// </summary>
    int ColumnCount { get; set; }

    /// <summary>
    /// Gets  the spacing of the columns of the table panel.
    /// </summary>
    int ColumnSpacing { get; }

    /// <summary>
    /// Gets the width in pixels of a column.
    /// </summary>
    int ColumnWidthPixels { get; }

    /// <summary>
    /// Gets the pixel position of the first column.
    /// </summary>
    int FirstColumnPosition { get; }

    /// <summary>
    /// Gets or sets the number or rows shown in the table panel.
    /// </summary>
    int RowCount { get; set; }

    /// <summary>
    /// Gets the pixel position of the first row.
    /// </summary>
    int FirstRowPosition { get; }

    /// <summary>
    /// Selects the specified table layer.
    /// </summary>
    /// <param name="layerToSelect">The layer to select.</param>
    /// <param name="reason">The reason why layer should be selected.</param>
    void Select(ITableLayer layerToSelect, ulong reason);
}
