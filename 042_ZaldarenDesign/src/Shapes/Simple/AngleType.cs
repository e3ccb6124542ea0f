namespace Zaldaren.Design.Shapes.Simple;
/// <summary>
/// AnleType one or two.
/// </summary>
public enum AngleType
{
    /// <summary>
    /// No type specified.
    /// </summary>
    None,

    /// <summary>
    /// Angle one for arc shape.
    /// </summary>
    AngleOne,

    /// <summary>
    /// Angle two for arc shape.
    /// </summary>
    AngleTwo
}
