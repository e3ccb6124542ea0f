/*
 * Engage variant of the web-object open command with its own tooltip. It is always visible and
 * enabled, whatever is selected.
 */
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
	public sealed class RibbonEngageOpenCommand : RibbonWebObjectOpenCommand
	{
		private RibbonEngageOpenCommand()
		{ }


        public override string ToolTipTitle
        {
            get { return Properties.Resources.EngageOpenToolTip; }
        }

		protected override void OnUpdate()
		{
			Visible = true;
			Enabled = true;
		}
	}
}
