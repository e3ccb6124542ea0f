/*
 * Ribbon variant of the PowerPoint import command that sets its own 32x32 image and label text and
 * inherits everything else.
 */
using Zaldaren.Resources;

namespace ElbeLia.Commands
{
    public sealed class RibbonImportPowerPointExportDirectoryCommand : ImportPowerPointCommand
    {
        internal RibbonImportPowerPointExportDirectoryCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.StockImagePowerPointExportDirectory32X32);
        }

        public override string Text => Properties.Resources.PowerPointExportDirectory;
    }
}
