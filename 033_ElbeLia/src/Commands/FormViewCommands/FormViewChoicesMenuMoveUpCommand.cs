/*
 * Menu command that moves the selected choice one place up as one undo step. It passes true to the
 * question control's move checks and its move call.
 */
using Zaldaren.Resources;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.FormViewCommands
{
	internal sealed class FormViewChoicesMenuMoveUpCommand : FormViewChoicesMenuBaseCommand
	{
		public override string Text
		{
			get
			{
				return Properties.Resources.AndMoveChoiceUp;
			}
		}

		public FormViewChoicesMenuMoveUpCommand()
		{
			Image =
				StockResources.GetSharedImage(StockImages.CommandMoveUpTextMenuItem);
		}

		protected override void OnUpdate()
		{
			var questionControl = QuestionControl;
			// Without a question control the previous enabled state is kept.
			if (questionControl != null)
				Enabled = questionControl.CanMoveSelectedChoice(true);
		}

		protected override void OnExecute(params object[] values)
		{
			using (CommandBase.UndoManager.BeginUndoGrouping(Properties.Resources.Choice))
			{
				var questionControl = QuestionControl;
				if (questionControl == null)
					return;

				// true selects the upward direction; the down command passes false.
				questionControl.MoveSelectedChoice(true);
			}
		}
	}
}
