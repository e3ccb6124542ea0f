namespace Zaldaren.Ribbon;

/// <summary>
/// How a menu loop activates the item under the mouse.
/// </summary>
public enum MenuActivationMethod
{
    Immediate,
    Delayed,
}
