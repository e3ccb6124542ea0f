/*
 * Radio-button width command that keeps all of the shape width command's behaviour and changes
 * only the tooltip title.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Buttons;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonRadioButtonWidthCommand : RibbonShapeWidthCommand
	{
		internal RibbonRadioButtonWidthCommand()
		{ }

		public override string ToolTipTitle => Resources.RadioButtonWidthToolTipTitle;
	}
}
