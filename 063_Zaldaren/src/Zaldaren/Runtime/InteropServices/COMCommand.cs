namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Combo box notification codes, sent in the high word of a WM_COMMAND's wParam.
/// </summary>
public enum COMCommand
{
    CBN_SELCHANGE = 1,
}
