/*
 * Inserts a ResultVarTextBox whose text names the quiz's user-score percentage and points
 * variables. The base command adds the shape, then OnAddShape fills in the text. The command is
 * hidden while ResultsSlideRefresh is available, checked both in the constructor and on every
 * update.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Model;
using Zaldaren.Design.Triggers;
using ElbeLia.Shared;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Properties;
using Zaldaren.Configuration;

namespace ElbeLia.Commands.Slides.ResultSlides
{
	internal sealed class RibbonResultSlidesInsertUserScoreCommand : RibbonResultSlidesInsertShapeBaseCommand
	{
		private RibbonResultSlidesInsertUserScoreCommand()
			: base()
		{
			Image = Shared.SR.GetSharedImage(SharedImages.AddUserVariable_16);
			QuickAccessKey = "U";
			// ANDing with the inherited Visible means this can only hide the command.
			Visible = Visible && Features.ResultsSlideRefresh.IsAvailable() == false;
			ShapeType = typeof(ResultVarTextBox);
		}

		public override string Text
		{
			get { return ElbeLia.Properties.Resources.UserScore; }
		}

		protected override string TransactionName => ((CommandBase)this).Text;

		public override string ToolTipTitle
		{
			get { return ElbeLia.Properties.Resources.UserScoreToolTip; }
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			// This is reapplied after base.OnUpdate so the feature rule survives the base update.
			Visible = Visible && Features.ResultsSlideRefresh.IsAvailable() == false;
		}

		protected override void OnAddShape(StageOperationEventArgs e)
		{
			base.OnAddShape(e);

			// got the shape, now get the quiz so we can set the text ...
			var result = e.Shape as ITextBoxBase;
			if (result != null)
			{
				var quiz = RibbonTabResultCommand.GetQuiz();
				if (quiz != null)
				{
					// Undo registration is off for the lookups and the text assignment, so setting
					// the text adds no separate undo step.
					using (UndoManager.DisableUndoRegistration())
					{
						// get the pass vars ...
						var varPass = BaseCommand.Project.Variables.Find(quiz.ScorePctGuid);
						var varPoints = BaseCommand.Project.Variables.Find(quiz.ScorePointsGuid);
						// If either score variable is missing, the text stays as created.
						if (varPass != null && varPoints != null)
						{
							result.Text =
								string.Format(ElbeLia.Properties.CaptureResources.Resources.ResultSlideYourVarsTextBoxText, varPass.Name, varPoints.Name);
						}
					}
				}
			}
		}
	}
}
