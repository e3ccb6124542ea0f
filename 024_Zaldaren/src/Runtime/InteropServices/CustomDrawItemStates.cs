namespace Zaldaren.Runtime.InteropServices;

// If you specify ODS_ flags, then they must match the ODS_ values. Originally
// the CDIS_ flags went from 0 to 64 while the ODS_ went from 0x0001 to 0x0100.

public enum CustomDrawItemStates
{
    /// <summary>
    /// Single bits that can be combined.
    /// </summary>
    Selected = 0x001,
    Grayed = 0x002,
    Disabled = 0x004,
    Checked = 0x008,
    Focus = 0x010,
    Default = 0x020,
    Hot = 0x040,
    Marked = 0x080,
    Indeterminate = 0x100
}
