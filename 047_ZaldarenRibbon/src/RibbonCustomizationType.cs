namespace Zaldaren.Ribbon;

/// <summary>
/// How far the user may customize the ribbon: not at all, or fully (quick access toolbar
/// items, its position, minimizing the ribbon).
/// </summary>
public enum RibbonCustomizationType
{
    None,
    Full,
}
