/*
 * Menu copy of the Quizmaker import entry, with the same image and label as the ribbon version.
 * Its behaviour is inherited.
 */
using Zaldaren.Resources;

namespace ElbeLia.Commands
{
	public sealed class RibbonImportQuizMakerMenuCommand : ImportQuizMakerCommand
	{
		internal RibbonImportQuizMakerMenuCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.Base31);
		}

		public override string Text
		{
			get { return Properties.Resources.Quizmaker; }
		}
	}
}
