/*
 * Drives the menu item that anchors or un-anchors the selected choice of the current question
 * control. Its label, icon and enabled state all come from that control.
 */
using Zaldaren.Resources;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.FormViewCommands
{
	internal sealed class FormViewChoicesMenuAnchorCommand : FormViewChoicesMenuBaseCommand
	{
		public override string Text
		{
			get
			{
				// With no question control the label falls back to the resource text; otherwise
				// the control supplies it.
				var questionControl = QuestionControl;
				return questionControl != null
					? questionControl.AnchorChoiceText
					: Properties.Resources.AndAnchorChoice;
			}
		}

		public FormViewChoicesMenuAnchorCommand()
		{
			Image =
				StockResources.GetSharedImage(StockImages.CommandAnchorTextMenuItem);
		}

		protected override void OnUpdate()
		{
			var questionControl = QuestionControl;
			// With no question control the enabled state and image are left as they were.
			if (questionControl == null)
				return;

			Enabled = questionControl.CanAnchorSelectedChoice;
			// The active icon is shown when running the command would remove an existing anchor
			// rather than add one.
			Image = questionControl.AnchorWillRemove
				? StockResources.GetSharedImage(StockImages.CommandAnchorActiveTextMenuItem)
				: StockResources.GetSharedImage(StockImages.CommandAnchorTextMenuItem);
			// The swapped image is only shown after a redraw.
			Refresh();
		}

		protected override void OnExecute(params object[] values)
		{
			using (CommandBase.UndoManager.BeginUndoGrouping(Properties.Resources.Anchor))
			{
				var questionControl = QuestionControl;
				if (questionControl == null)
					return;

				questionControl.AnchorSelectedChoice();
			}
		}
	}
}
