namespace ElbeLia.Shapes.Controls.Tables;

public enum TableSelectionMode
{
    /// <summary>
    /// We are selecting a single cell
    /// </summary>
    Single,
    /// <summary>
    /// We are select from a anchored cell to another active cell - normal mouse or keyboard multiple selections
    /// </summary>
    Multiple
}
