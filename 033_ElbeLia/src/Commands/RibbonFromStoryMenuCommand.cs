/*
 * Menu form of FromStoryCommand. It only sets a stock image and the Storyline label; its execution
 * and state are inherited.
 */
using Zaldaren.Resources;

namespace ElbeLia.Commands
{
    public sealed class RibbonFromStoryMenuCommand : FromStoryCommand
    {
        internal RibbonFromStoryMenuCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Base20);
        }

        public override string Text
        {
            get { return Properties.Resources.Storyline; }
        }
    }
}
