/*
 * Visual-style part numbers for buttons; Filler holds zero, which no part uses.
 */
namespace Zaldaren.Runtime.InteropServices;

public enum ButtonParts
{
    Filler = 0,
    PushButton = 1,
    RadioButton = 2,
    CheckBox = 3,
    GroupBox = 4,
    UserButton = 5
}
