/*
 * Direction for row and column inserts and selection updates, with None listed first.
 */
namespace ElbeLia.Shapes.Controls.Tables;

public enum TableOperationDirection
{
    None,

    Above,
    Below,
    Left,
    Right
}
