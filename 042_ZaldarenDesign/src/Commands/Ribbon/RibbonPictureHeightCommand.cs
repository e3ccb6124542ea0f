/*
 * Reuses the shape height command for pictures, with no changes of its own.
 */
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictureHeightCommand : RibbonShapeHeightCommand
{
	internal RibbonPictureHeightCommand() { }
}
