namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The font weights (FW_) that CreateFont takes.
/// </summary>
public enum FontWeight
{
    FW_NORMAL = 400, FW_BOLD = 700,
}
