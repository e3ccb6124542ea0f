namespace Zaldaren.Ribbon;

/// <summary>
/// How a ribbon chunk is displayed: open (its items shown; the chunk strip calls this Normal)
/// or collapsed into a chevron that opens its items in a popup.
/// </summary>
public enum RibbonChunkDisplayMode
{
    Open,
    Normal = Open,
    Chevron,
}
