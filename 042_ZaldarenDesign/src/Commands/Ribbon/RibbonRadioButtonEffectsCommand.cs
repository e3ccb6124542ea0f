/*
 * Radio-button variant of the shape effects command. It only swaps the text and tooltip for the
 * button-effects resources; all behavior comes from the base.
 */
using Zaldaren.Resources;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
	public sealed class RibbonRadioButtonEffectsCommand : RibbonShapeEffectsCommand
	{
		private RibbonRadioButtonEffectsCommand()
		{
		}
	
		public override string Text => Properties.Resources.ButtonEffects;
	
		public override string ToolTipTitle => Properties.Resources.ButtonEffectsToolTipTitle;
	}
}
