/*
 * Slider properties ribbon command with the settings image and quick access key O. All of its
 * update and execute behaviour comes from the base command.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;

namespace ElbeLia.Commands
{
    public sealed class RibbonChunkSliderOptionsCommand : RibbonChunkCommand
    {
        internal RibbonChunkSliderOptionsCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Settings32);
            QuickAccessKey = "O";
        }

        public override string Text => Resources.SliderProperties;
    }
}
