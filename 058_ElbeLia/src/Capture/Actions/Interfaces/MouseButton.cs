/*
 * Mouse button identities; None is declared first, so it is the default value 0.
 */
namespace ElbeLia.Capture.Actions.Interfaces;

public enum MouseButton
{
    None, Left, Middle, Right, Wheel, Other
}
