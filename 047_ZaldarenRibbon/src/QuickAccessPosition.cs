namespace Zaldaren.Ribbon;

/// <summary>
/// Where the quick access toolbar stands relative to the ribbon.
/// </summary>
public enum QuickAccessPosition
{
    Above,
    Below,
}
