/*
 * Inserts a ResultVarTextBox onto a result slide. The box's text names the quiz's
 * passing-percentage and passing-points variables. The base command adds the shape; OnAddShape
 * then finds the current quiz, looks up both pass variables by guid, and formats their names into
 * the box's text. The command is hidden whenever ResultsSlideRefresh is available.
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
	internal sealed class RibbonResultSlidesInsertPassingScoreCommand : RibbonResultSlidesInsertShapeBaseCommand
	{
		private RibbonResultSlidesInsertPassingScoreCommand() : base()
		{
			Image = Shared.SR.GetSharedImage(SharedImages.AddVariable_16);
			QuickAccessKey = "P";
			// The flag is ANDed with the inherited value, so this rule can only hide the command,
			// never show it.
			Visible = Visible && Features.ResultsSlideRefresh.IsAvailable() == false;
			ShapeType = typeof(ResultVarTextBox);
		}

		public override string Text
		{
			get { return ElbeLia.Properties.Resources.PassingScore; }
		}

		protected override string TransactionName => ((CommandBase)this).Text;

		public override string ToolTipTitle
		{
			get { return ElbeLia.Properties.Resources.PassingScoreToolTip; }
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			// This is reapplied after base.OnUpdate so the ResultsSlideRefresh rule still holds
			// whatever the base update set.
			Visible = Visible && Features.ResultsSlideRefresh.IsAvailable() == false;
		}

		protected override void OnAddShape(StageOperationEventArgs e)
		{
			base.OnAddShape(e);

			// got the shape, now get the quiz so we can set the text ...
			var result = e.Shape as ITextBoxBase;
			// Only text-box shapes get their text filled in; any other shape is left as the base
			// created it.
			if (result != null)
			{
				var quiz = RibbonTabResultCommand.GetQuiz();
				if (quiz != null)
				{
					// get the pass vars ...
					var varPass = BaseCommand.Project.Variables.Find(quiz.PassPctGuid);
					var varPoints = BaseCommand.Project.Variables.Find(quiz.PassPointsGuid);
					// Both variables must exist. If either guid has no match, the box keeps its
					// default text.
					if (varPass != null && varPoints != null)
					{
						// The using covers only the single text assignment, so filling in the text
						// is not registered as its own undo step.
						using(UndoManager.DisableUndoRegistration())
						result.Text = 
							string.Format(ElbeLia.Properties.CaptureResources.Resources.ResultSlideYourVarsTextBoxText, varPass.Name, varPoints.Name);
					}
				}
			}
		}
	}
}
