namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Window styles as int constants, for CreateParams.Style.
/// </summary>
public static class WS
{
    public const int DLGFRAME = 0x00400000;
}
