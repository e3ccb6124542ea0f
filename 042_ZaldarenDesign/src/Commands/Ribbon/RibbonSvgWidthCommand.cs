/*
 * Width spinner for SVG shapes, using the shape width command unchanged.
 */
#nullable enable

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonSvgWidthCommand : RibbonShapeWidthCommand
{
    public RibbonSvgWidthCommand()
    {
    }
}
