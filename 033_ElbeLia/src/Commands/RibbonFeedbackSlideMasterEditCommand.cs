/*
 * Slide master view command that selects the feedback strip mode and supplies localized text and a
 * tooltip for editing the feedback master. All other behavior is inherited.
 */
using ElbeLia.Controls;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
	internal sealed class RibbonFeedbackSlideMasterEditCommand : SlideMasterViewCommand
	{
		protected override SlideMasterStripMode StripMode
		{
			get { return SlideMasterStripMode.Feedback; }
		}

		public override string Text
		{
			get { return Properties.Resources.EditFeedbackMasterText; }
		}

		public override string ToolTipTitle
		{
			get { return Properties.Resources.FeedbackMasterToolTip; }
		}

		public RibbonFeedbackSlideMasterEditCommand()
		{
		}
	}
}
