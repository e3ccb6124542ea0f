namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The LOGBRUSH styles (BS_).
/// </summary>
public static class BrushStyle
{
    public const uint BS_PATTERN = 3;
}
