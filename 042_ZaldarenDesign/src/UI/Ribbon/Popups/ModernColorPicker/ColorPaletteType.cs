/*
 * Palette kinds with explicit values 0 to 3; None is 0 and therefore the default.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker
{
    internal enum ColorPaletteType
    {
        None = 0,
        Custom = 1,
        Project =2,
        Theme = 3
    }
}
