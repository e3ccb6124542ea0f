/*
 * Optional preview images at two fixed sizes, plus an optional tooltip.
 */
using System.Drawing;

namespace Zaldaren.Design;

public interface IThemeThumbnail
{
    Image? Thumbnail60x44 { get; }

    Image? Thumbnail28x28 { get; }

    string? Tooltip { get; }
}
