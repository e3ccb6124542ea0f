/*
 * Radio-shape quick-styles command that takes all of its behaviour from the shape quick-styles
 * command, including its gallery.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
	public sealed class RibbonRadioShapeQuickStylesCommand : RibbonShapeQuickStylesCommand
	{
		internal RibbonRadioShapeQuickStylesCommand()
		{ }
	}
}
