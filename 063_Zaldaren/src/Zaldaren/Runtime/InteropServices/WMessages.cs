namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Window messages as int constants, for comparing with Message.Msg and for switch cases.
/// </summary>
public static class WMessages
{
    public const int WM_NOTIFY = 0x004E;
    public const int WM_NCHITTEST = 0x0084;
    public const int WM_UPDATEUISTATE = 0x0128;
    public const int WM_PARENTNOTIFY = 0x0210;
    public const int WM_SIZING = 0x0214;
}
