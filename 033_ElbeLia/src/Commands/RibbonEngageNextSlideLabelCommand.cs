/*
 * Caption-only label for the next-slide button, with no tooltip and no action. It is enabled only
 * when the base-class check finds one selected Engage shape of major version 2 or lower.
 */
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
	public sealed class RibbonEngageNextSlideLabelCommand : RibbonEngageNextSlideBaseCommand
	{
		private RibbonEngageNextSlideLabelCommand()
		{
		}

		public override string Text
		{
			get { return Properties.Resources.NextSlideButton; }
		}

		public override string ToolTipTitle
		{
			get { return string.Empty; }
		}

		protected override void OnUpdate()
		{
			Enabled = this.EngageWebObjectSupportsNextSlideButton;
		}

		protected override void OnExecute(params object[] values)
		{
		}
	}
}
