/*
 * Media ribbon command that takes its label from the Zaldaren.Design resources and its image from
 * the stock resources. Because the constructor is protected, instances come from derived classes.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Design;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;
using Zaldaren.Design.Properties;

namespace ElbeLia.Commands
{
    public class RibbonChunkSvgMediaCommand : RibbonChunkCommand
    {
        public override string Text => Zaldaren.Design.Properties.Resources.Media;

        protected RibbonChunkSvgMediaCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Resources32);
        }
    }
}
