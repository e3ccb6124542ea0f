/*
 * Visual-style states of the drop-down button, numbered one to four after Filler.
 */
namespace Zaldaren.Runtime.InteropServices;

public enum ComboBoxStates
{
    Filler = 0,
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4
}
