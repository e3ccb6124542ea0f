namespace ElbeLia.Shapes.Controls.Tables.Model;

/// <summary>
/// Base interface for the fundamental unit of a table - rows and columns. The primary role of
/// this interface is to provide a collection item with a dimension in the underlying table
/// model. 
/// </summary>
public interface ITableUnit
{
    /// <summary>
    /// A width for a column or a height for a row.
    /// </summary>
    float Dimension { get; set; }
}
