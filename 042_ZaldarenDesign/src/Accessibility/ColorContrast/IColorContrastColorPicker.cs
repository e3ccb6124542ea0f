/*
 * Picks a color from a starting color; in the Try pattern, the bool says whether selectedColor
 * holds a choice.
 */
using System.Drawing;

namespace Zaldaren.Design.Accessibility.ColorContrast;

internal interface IColorContrastColorPicker
{
    bool TryPickColor(Color initialColor, out Color selectedColor);
}
