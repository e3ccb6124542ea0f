/*
 * Height spinner for SVG shapes, using the shape height command unchanged.
 */
#nullable enable

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonSvgHeightCommand : RibbonShapeHeightCommand
{
    public RibbonSvgHeightCommand()
    {
    }
}
