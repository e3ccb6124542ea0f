namespace Zaldaren.ContentLibrary.View.Internal;

using System.Drawing;

/// <summary>
/// Represents a single layer inside a <see cref="ITable"/>.
/// </summary>
internal interface ITableLayer
{
    /// <summary>
    /// Gets a value indicating whether this instance can select.
    /// </summary>
    bool CanSelect { get; }

    /// <summary>
    /// Gets the number of columns this table layer spans.
    /// </summary>
    int ColumnSpan { get; }

    /// <summary>
    /// Gets or sets the index of this table layer in the linear index array.
    /// </summary>
    int CellIndex { get; set; }

    /// <summary>
    /// Gets client area taken up by this table layer.
    /// </summary>
    Size Size { get; }

    /// <summary>
    /// Selects this layer.
    /// </summary>
    /// <param name="reason">The reason this layer is getting selected.</param>
    void Select(ulong reason);

    /// <summary>
    /// Deselects this layer.
    /// </summary>
    /// <param name="reason">The reason this layer is getting deselected.</param>
    void Deselect(ulong reason);
}
