namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The NMCUSTOMDRAW drawing stages (CDDS_).
/// </summary>
public enum CustomDrawStage
{
    Prepaint = 0x1,
}
