/*
 * Menu command that moves the selected choice one place down as one undo step. It passes false to
 * the question control's move methods.
 */
using Zaldaren.Resources;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.FormViewCommands
{
	internal sealed class FormViewChoicesMenuMoveDownCommand : FormViewChoicesMenuBaseCommand
	{
		public override string Text
		{
			get
			{
				return Properties.Resources.AndMoveChoiceDown;
			}
		}

		public FormViewChoicesMenuMoveDownCommand() 
		{
			Image =
				StockResources.GetSharedImage(StockImages.CommandMoveDownTextMenuItem);
		}

		protected override void OnUpdate()
		{
			var questionControl = QuestionControl;
			// Without a question control the previous enabled state is kept.
			if (questionControl != null)
				Enabled = questionControl.CanMoveSelectedChoice(false);
		}

		protected override void OnExecute(params object[] values)
		{
			using (CommandBase.UndoManager.BeginUndoGrouping(Properties.Resources.MoveChoice))
			{
				var questionControl = QuestionControl;
				if (questionControl == null)
					return;

				// false selects the downward direction; the up command passes true.
				questionControl.MoveSelectedChoice(false);
			}
		}
	}
}
