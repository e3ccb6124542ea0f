namespace Zaldaren.Ribbon;

/// <summary>
/// How a ribbon chunk is displayed.
/// </summary>
public enum RibbonChunkDisplayMode
{
    Normal,
    Chevron,
    Open,
}
