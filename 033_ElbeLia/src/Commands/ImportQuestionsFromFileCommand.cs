/*
 * Variant of the ribbon question-import command that only sets its own label and 16x16 icon.
 */
using ElbeLia.Properties;

namespace ElbeLia.Commands;

public sealed class ImportQuestionsFromFileCommand : RibbonImportQuestionsCommand
{
	public override string Text => Resources.ImportQuestionsFromFile;

	internal ImportQuestionsFromFileCommand()
	{
		base.Image = Resources.ImportQuestions16x16;
	}
}
