namespace Zaldaren.Drawing.Imaging.Shapes.Model;

/// <summary>
/// The arrowheads a converted border end can carry.
/// </summary>
public enum ArrowType
{
    NoArrow,
    Arrow,
    OpenArrow,
    StelthArrow,
    DiamondArrow,
    OvalArrow,
}
