namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Combo box messages.
/// </summary>
public enum CBCommand
{
    CB_GETCURSEL = 0x0147,
}
