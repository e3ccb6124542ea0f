namespace Zaldaren.Ribbon;

/// <summary>
/// The alignment of a label's text.
/// </summary>
public enum Alignment
{
    Near,
    Far,
    Left = Near,
    /// <summary>At the near side, centred across.</summary>
    NearCenter = 2,
}
