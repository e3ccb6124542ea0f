namespace Zaldaren.ContentLibrary.View.Internal;

/// <summary>
/// A selection mechanism for a <see cref="ITable"/>.
/// </summary>
internal interface ITableSelection
{
    /// <summary>
    /// Moves the selection from the current layer selected to another.
    /// </summary>
    /// <param name="selectionReason">The reason for moving the selection.</param>
    /// <param name="selectedIndex">The currently selected layer index.</param>
    /// <param name="incrementIndexBy">The value to increment the selected index by.</param>
    void MoveSelection(ulong selectionReason, int selectedIndex, int incrementIndexBy);

    /// <summary>
    /// Selects the first layer in the table.
    /// </summary>
    /// <param name="selectionReason">The reason for selecting the first layer.</param>
    void SelectFirstLayer(ulong selectionReason);

    /// <summary>
    /// Selects the last layer in the table.
    /// </summary>
    /// <param name="selectionReason">The reason for selecting the last layer.</param>
    void SelectLastLayer(ulong selectionReason);

    /// <summary>
    /// Multi selects all <see cref="ITableLayer"/> between the <paramref name="clickedTableLayer"/> and <paramref name="lastSingleSelectedTableLayer"/>.
    /// </summary>
    /// <param name="clickedTableLayer">The last clicked element.</param>
    /// <param name="lastSingleSelectedTableLayer">The element that was previously selected.</param>
    void MultiSelect(ITableLayer clickedTableLayer, ITableLayer lastSingleSelectedTableLayer);
}
