/*
 * Visual-style part number for a combo box's drop-down button; Filler is zero.
 */
namespace Zaldaren.Runtime.InteropServices;

public enum ComboBoxParts
{
    Filler = 0,
    DropDownButton = 1
}
