namespace Zaldaren.Ribbon;

/// <summary>
/// The alignment of a label's text.
/// </summary>
public enum Alignment
{
    Near,
    Far,
    Left = Near,
}
