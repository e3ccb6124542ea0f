/*
 * Menu command that deletes the selected choice of the current question control as one undo step.
 * It is enabled only when the control allows deletion.
 */
using Zaldaren.Resources;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.FormViewCommands
{
	internal sealed class FormViewChoicesMenuDeleteCommand : FormViewChoicesMenuBaseCommand
	{
		public override string Text
		{
			get
			{
				return Properties.Resources.AndDeleteChoice;
			}
		}

		public FormViewChoicesMenuDeleteCommand()
		{
			Image =
				StockResources.GetSharedImage(StockImages.CommandDeleteTextMenuItem);
		}

		protected override void OnUpdate()
		{
			// This is false when no question control exists, so the item is disabled rather than
			// left unchanged.
			Enabled = QuestionControl != null &&
			          QuestionControl.CanDeleteSelectedChoice;
		}

		protected override void OnExecute(params object[] values)
		{
			using (CommandBase.UndoManager.BeginUndoGrouping
				(Properties.Resources.Choice))
			{
			    var questionControl = QuestionControl;
			    // The undo group is still opened and closed when there is no control, but it
			    // records nothing.
			    if (questionControl == null)
			        return;
				questionControl.DeleteSelectedChoice();
			}
		}
	}
}
