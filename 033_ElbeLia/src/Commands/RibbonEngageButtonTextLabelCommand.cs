/*
 * Label command for the text of the Engage next-slide button, with a stock image, localized
 * caption and tooltip, and no action. It is enabled only when the base-class check finds one
 * selected Engage shape that supports that button.
 */
using Zaldaren.Resources;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
	public sealed class RibbonEngageButtonTextLabelCommand : RibbonEngageNextSlideBaseCommand
	{
		private RibbonEngageButtonTextLabelCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.TextHorizontalScrollHotTrackGn);
		}

		public override string Text
		{
			get { return Properties.Resources.ButtonLabelColon; }
		}

		public override string ToolTipTitle
		{
			get { return Properties.Resources.ButtonLabelToolTip; }
		}

		protected override void OnUpdate()
		{
			Enabled = EngageWebObjectSupportsNextSlideButton;
		}

		protected override void OnExecute(params object[] values)
		{
		}
	}
}
