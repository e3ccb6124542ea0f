/*
 * Buttons a shape can show: animation, autofit, edit, zoom, pan, remove, or none.
 */
namespace Zaldaren.Design;

public enum ShapeButton
{
    None,
    Animation,
    Autofit,
    Edit,
    Zoom,
    Pan,
    Remove
}
