namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The kind of object GetGuiResources counts (GR_).
/// </summary>
public enum GuiResources : uint
{
    GR_GDIOBJECTS = 0,
    GR_USEROBJECTS = 1,
}
