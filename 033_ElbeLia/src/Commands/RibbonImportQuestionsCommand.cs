/*
 * Labels ImportQuestionsCommand as questions-from-file and sets no image. Everything else is
 * inherited.
 */
namespace ElbeLia.Commands
{
	public class RibbonImportQuestionsCommand : ImportQuestionsCommand
	{
		internal RibbonImportQuestionsCommand()
		{
		}

		public override string Text
		{
			get
			{
				return Properties.Resources.QuestionsFromFile;
			}
		}
	}
}
