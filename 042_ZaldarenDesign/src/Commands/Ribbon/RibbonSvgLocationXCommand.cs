/*
 * X-position spinner for SVG shapes, inheriting the shape X command unchanged.
 */
#nullable enable

namespace Zaldaren.Design.Commands.Ribbon;

internal sealed class RibbonSvgLocationXCommand : RibbonShapeLocationXCommand
{
    public RibbonSvgLocationXCommand()
    {
    }
}
