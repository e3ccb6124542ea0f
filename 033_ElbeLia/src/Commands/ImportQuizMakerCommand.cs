/*
 * Ribbon command that hands importing a Quizmaker quiz to the insert-slide dialog's import
 * routine.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Forms.InsertSlide;
using ElbeLia.Properties;

namespace ElbeLia.Commands;

public class ImportQuizMakerCommand : BaseCommand
{
	public override string Text => Resources.StartPageLinkImportQuizmaker;

	public override string ToolTipTitle => Resources.ImportAQuizmakerQuiz;

	internal ImportQuizMakerCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.Quizmaker);
	}

	protected override void OnExecute(params object[] values)
	{
		InsertSlideDialog.ImportQuizmakerProject();
	}

	protected override void OnUpdate()
	{
		// Enabled whenever no project file is loading, whatever the view; visibility is always
		// set.
		base.Enabled = !ProjectFileBase<IProject>.Loading;
		base.Visible = true;
	}
}
