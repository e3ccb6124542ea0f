/*
 * Engage variant of the web-object load-mode command; its only change is an Engage-specific
 * localized tooltip.
 */
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
	public sealed class RibbonEngageLoadModeCommand : RibbonWebObjectLoadModeCommand
	{
		private RibbonEngageLoadModeCommand()
		{ }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.EngageLoadModeToolTip; }
        }
    }
}
