using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using Zaldaren.Resources;
using ElbeLia.Quiz;
using ElbeLia.UI.Quiz;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands
{
	public class RibbonImportSlideQBCommand : BaseCommand
	{
		protected RibbonImportSlideQBCommand()
		{
			Shortcut = Shortcut.CtrlI;
			Image = StockResources.GetSharedImage(StockImages.Base332);
			Events = ProjectEvent.ViewChanged | ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;
            QuickAccessKey = "P";
		}

		public override string Text
		{
			get { return Properties.Resources.AndImportNewLineQuestions; }
		}

		public override string ToolTipTitle
		{
			get { return Properties.Resources.ImportQuestionsToolTip; }
		}

		protected override void OnExecute(params object[] values)
		{
			// The form runs inside one undo group, so the whole import undoes in one step. The
			// scene is cast with as, so a scene that is not an IQuestionBankScene is passed as
			// null.
			using (UndoManager.BeginUndoGrouping(Properties.Resources.ImportQuestions))
			{
				QuestionBankImportForm.ShowImportForm(((Project)StoryFile.CurrentProject).Scene as IQuestionBankScene);
			}
		}

		protected override void OnUpdate()
		{
			// Visible depends only on the view. Enabled also needs a project and a current scene,
			// so the button can appear greyed out.
			Enabled = HasProject && View == Zaldaren.Design.UI.ViewType.QuestionBank && ProjectProvider.CurrentScene != null;
			Visible = View == Zaldaren.Design.UI.ViewType.QuestionBank;
		}
	}
}
