/*
 * Menu form of RibbonImportQuestionsCommand. It adds a stock image, which its parent lacks, and
 * keeps the same label.
 */
using Zaldaren.Resources;

namespace ElbeLia.Commands
{
	public sealed class RibbonImportQuestionsMenuCommand : RibbonImportQuestionsCommand
	{
		public override string Text
		{
			get { return Properties.Resources.QuestionsFromFile; }
		}

		internal RibbonImportQuestionsMenuCommand()
		{
			Image = StockResources.GetImage(StockImages.Base778);
		}
	}
}
