/*
 * Gives ImportPowerPointCommand a stock image and the PowerPoint label for the ribbon. Execution
 * and enablement are inherited unchanged.
 */
using Zaldaren.Resources;

namespace ElbeLia.Commands
{
    public sealed class RibbonImportPowerPointCommand : ImportPowerPointCommand
    {
        internal RibbonImportPowerPointCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Base29);
        }

        public override string Text
        {
            get { return Properties.Resources.PowerPoint; }
        }
    }
}
