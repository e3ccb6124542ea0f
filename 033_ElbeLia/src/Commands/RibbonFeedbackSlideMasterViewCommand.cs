/*
 * Puts the editor into slide master view in its feedback strip mode. It sets the image, the F5
 * shortcut, quick-access key K and the labels, and reports the feedback mode through StripMode to
 * the SlideMasterViewCommand base.
 */
using ElbeLia.Controls;
using ElbeLia.Shared;
using System.Windows.Forms;

namespace ElbeLia.Commands
{
	sealed class RibbonFeedbackSlideMasterViewCommand : SlideMasterViewCommand
	{
		internal RibbonFeedbackSlideMasterViewCommand()
		{
			Image = SR.GetSharedImage(SharedImages.Base76);
			Shortcut = Shortcut.F5;
            QuickAccessKey = "K";
		}

		public override string Text
		{
            get { return Properties.Resources.FeedbackNewLineMaster; }
		}

		protected override SlideMasterStripMode StripMode
		{
			get { return SlideMasterStripMode.Feedback; }
		}

		public override string ToolTipTitle
		{
			get { return Properties.Resources.FeedbackMasterToolTip; }
		}
	}
}
