namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The wParam values of EM_GETCHARFORMAT and EM_SETCHARFORMAT.
/// </summary>
public static class SCF
{
    public const int SELECTION = 0x0001;
}
