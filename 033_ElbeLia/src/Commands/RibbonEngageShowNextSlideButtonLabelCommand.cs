/*
 * Label command for the show-next-slide-button option, with a stock image, localized caption and
 * tooltip, and no action. It is enabled only when the base-class check finds one selected Engage
 * shape of major version 2 or lower.
 */
using Zaldaren.Resources;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
	public sealed class RibbonEngageShowNextSlideButtonLabelCommand : RibbonEngageNextSlideBaseCommand
	{
		private RibbonEngageShowNextSlideButtonLabelCommand()
		{
            Image = StockResources.GetSharedImage(StockImages.Library_16xLG);
        }

		public override string Text
		{
			get { return Properties.Resources.ShowNextSlideButtonColon; }
		}

		public override string ToolTipTitle
		{
			get { return Properties.Resources.ShowNextSlideButtonToolTip; }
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
