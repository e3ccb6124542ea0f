namespace Zaldaren.Drawing;

/// <summary>
/// Marks a control that scales its own children when the DPI changes; the DPI passes stop at it.
/// </summary>
public interface IScalesChildControls
{
}
