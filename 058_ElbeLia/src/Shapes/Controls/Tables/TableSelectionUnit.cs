namespace ElbeLia.Shapes.Controls.Tables;

public enum TableSelectionUnit
{
    /// <summary>
    /// No selection state indicated
    /// </summary>
    None,
    /// <summary>
    /// A single cell (as is the case with a single cell selection)
    /// </summary>
    Cell = 1,
    /// <summary>
    /// An entire column of cells
    /// </summary>
    Column = 2,
    /// <summary>
    /// An entire row of cells
    /// </summary>
    Row = 3,
    /// <summary>
    /// All cells in the table
    /// </summary>
    All = 4
}
