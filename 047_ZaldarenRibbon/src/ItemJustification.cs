namespace Zaldaren.Ribbon;

/// <summary>
/// How a strip justifies its items along its layout direction.
/// </summary>
public enum ItemJustification
{
    Near,
    Center,
    Far,
    Stretch,
    EqualSpaces,
    Right,
}
