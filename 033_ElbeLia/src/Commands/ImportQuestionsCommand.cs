/*
 * Ribbon command with a 16x16 icon that hands importing questions from a file to the insert-slide
 * dialog.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Forms.InsertSlide;
using ElbeLia.Properties;

namespace ElbeLia.Commands;

public class ImportQuestionsCommand : BaseCommand
{
	public override string Text => Resources.ImportQuestions;

	public override string ToolTipTitle => Resources.ImportQuestionsFromFileTooltip;

	public ImportQuestionsCommand()
	{
		base.Image = Resources.ImportQuestions16x16;
	}

	protected override void OnUpdate()
	{
		// Enabled only while no project file is loading.
		base.Enabled = !ProjectFileBase<IProject>.Loading;
		base.Visible = true;
	}

	protected override void OnExecute(params object[] values)
	{
		InsertSlideDialog.ImportQuestionsFromFile();
	}
}
