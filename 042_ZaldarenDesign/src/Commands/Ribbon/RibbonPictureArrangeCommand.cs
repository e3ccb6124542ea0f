/*
 * Supplies a picture-specific RibbonArrangeCommand that keeps all of the base behaviour, with a
 * private constructor.
 */
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictureArrangeCommand : RibbonArrangeCommand
{
	private RibbonPictureArrangeCommand() { }
		
}
