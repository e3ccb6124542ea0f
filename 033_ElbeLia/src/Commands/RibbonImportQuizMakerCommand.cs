/*
 * Ribbon entry for ImportQuizMakerCommand with a stock image and the Quizmaker label. Its
 * behaviour is inherited.
 */
using Zaldaren.Resources;

namespace ElbeLia.Commands
{
	public sealed class RibbonImportQuizMakerCommand : ImportQuizMakerCommand
	{
		internal RibbonImportQuizMakerCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.Base31);
		}

		public override string Text
		{
			get { return Properties.Resources.Quizmaker; }
		}
	}
}
