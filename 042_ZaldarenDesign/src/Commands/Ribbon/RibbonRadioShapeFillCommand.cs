/*
 * Radio-shape fill command that takes all of its behaviour from the shape fill command unchanged.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
	public sealed class RibbonRadioShapeFillCommand : RibbonShapeFillCommand
	{
		public RibbonRadioShapeFillCommand()
		{ }
	}
}
