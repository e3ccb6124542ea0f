/*
 * Radio-shape outline command that takes all of its behaviour from the shape outline command
 * unchanged.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
	public sealed class RibbonRadioShapeOutlineCommand : RibbonShapeOutlineCommand
	{
		public RibbonRadioShapeOutlineCommand()
		{ }
	}
}
