namespace Zaldaren.Ribbon;

/// <summary>
/// Window message numbers the ribbon's designers react to.
/// </summary>
internal static class MessageTypes
{
    public const int WM_RBUTTONDOWN = 0x0204;
    public const int WM_LBUTTONDBLCLK = 0x0203;
}
