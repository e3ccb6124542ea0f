/*
 * Radio-shape effects command that takes all of its behaviour from the shape effects command
 * unchanged.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
	public sealed class RibbonRadioShapeEffectsCommand : RibbonShapeEffectsCommand
	{
		public RibbonRadioShapeEffectsCommand()
		{ }
	}
}
