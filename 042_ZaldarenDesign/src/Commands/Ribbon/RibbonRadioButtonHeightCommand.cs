/*
 * Radio-button variant of the shape height command. It only replaces the tooltip title; text and
 * behavior come from the base class.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
	public sealed class RibbonRadioButtonHeightCommand : RibbonShapeHeightCommand
	{
		internal RibbonRadioButtonHeightCommand()
		{
		}
	
		public override string ToolTipTitle => Properties.Resources.RadioButtonHeightToolTipTitle;
	}
}
