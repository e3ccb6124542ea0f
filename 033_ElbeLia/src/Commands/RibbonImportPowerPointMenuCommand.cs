/*
 * Menu copy of the PowerPoint import entry. It has the same image and label as the ribbon version
 * and inherits its behaviour.
 */
using Zaldaren.Resources;

namespace ElbeLia.Commands
{
	public sealed class RibbonImportPowerPointMenuCommand : ImportPowerPointCommand
	{
		internal RibbonImportPowerPointMenuCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.Base29);
		}

		public override string Text
		{
			get { return Properties.Resources.PowerPoint; }
		}
	}
}
