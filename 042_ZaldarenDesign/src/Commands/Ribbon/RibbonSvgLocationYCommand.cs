/*
 * Y-position spinner for SVG shapes, inheriting the shape Y command unchanged.
 */
#nullable enable

namespace Zaldaren.Design.Commands.Ribbon;

internal sealed class RibbonSvgLocationYCommand : RibbonShapeLocationYCommand
{
    public RibbonSvgLocationYCommand()
    {
    }
}
