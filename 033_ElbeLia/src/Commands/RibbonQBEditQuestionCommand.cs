/*
 * Opens the question selected in the question bank grid for editing. It makes that question's
 * slide current, switches to the slide master view and shows the slide page.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Shared;
using ElbeLia.UI.Interaction.FormView;
using ElbeLia.UI.Quiz;

namespace ElbeLia.Commands
{
	public class RibbonQBEditQuestionCommand : BaseCommand
	{
		#region Constructors

		internal RibbonQBEditQuestionCommand()
		{
			// Re-evaluated when the current project or the undo history changes.
			Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.HistoryChanged;
			Image = SR.GetSharedImage("Quiz.EditQuestion32x32.png");
		}

		#endregion

		#region Properties

		public override string Text => ElbeLia.Properties.Resources.AndEditNewLineQuestion;

		public override string ToolTipTitle => ElbeLia.Properties.Resources.EditQuestionToolTip;

		#endregion

		#region Methods

		protected override void OnExecute(params object[] values)
		{
			var control = QuestionBankGridListUserControl.Instance;
			if (control != null)
			{
				// Grid items that are not slide translators are ignored.
				if (control.GridList.SelectedItem is GridListSlideTranslator translator)
				{
					ProjectProvider.CurrentSlide = translator.Slide;
					View = Zaldaren.Design.UI.ViewType.SlideMaster;
					MainForm.ShowSlidePage(ProjectProvider.CurrentSlide as ISlidePage);
				}
			}
		}

		protected override void OnUpdate()
		{
			var control = QuestionBankGridListUserControl.Instance;
			if (control != null)
			{
				// Needs a selected item that is not the empty placeholder row.
				Enabled = control.GridList.SelectedItem != null && control.GridList.SelectedItem is not EmptyDisplayItem;
			}
			else
			{
				Enabled = false;
			}

			Visible = true;
		}

		#endregion
	}
}
