/*
 * Labels ImportEngageCommand as Engage and gives it a stock image. The import work is inherited.
 */
using Zaldaren.Resources;

namespace ElbeLia.Commands
{
	public class RibbonImportEngageCommand : ImportEngageCommand
	{
		internal RibbonImportEngageCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.Base25);
		}

		public override string Text
		{
			get
			{
				return Properties.Resources.Engage;
			}
		}
	}
}
