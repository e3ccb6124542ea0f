/*
 * Story ribbon command with the settings image. Only code inside this class can construct it
 * directly, because the constructor is private. It adds no update or execute behaviour beyond the
 * base.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Design.Shapes;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using ElbeLia.Controls;
using Zaldaren.Drawing;
using ElbeLia.Design.UI.Ribbon;
using System.Drawing;
using System.Drawing.Drawing2D;
using Autofac;
using Zaldaren.Resources;

namespace ElbeLia.Commands
{
    public sealed class RibbonChunkStoryCommand : RibbonChunkCommand
    {
        private RibbonChunkStoryCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Settings32);
        }

        public override string Text => Resources.Story;
    }
}
