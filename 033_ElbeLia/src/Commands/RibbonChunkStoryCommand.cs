using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Enums;
using Zaldaren.ThreeSixty.Model.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using Zaldaren.Controls;
using ElbeLia.Controls;
using Zaldaren.Drawing;
using ElbeLia.Design.UI.Ribbon;
using System.Drawing;
using ElbeLia.Design.Dialogs;
using Zaldaren.ThreeSixty.Model.Shapes;
using System.Drawing.Drawing2D;
using Zaldaren.ThreeSixty.Model.Configuration;
using Zaldaren.ThreeSixty.Model.Remoting;
using Zaldaren.ThreeSixty.Model.Processes;
using Zaldaren.ThreeSixty.Model.BrowserLauncher;
using Autofac;
using Zaldaren.Resources;
using ElbeLia.Documents.Design;

namespace ElbeLia.Commands
{
    /// <summary>
    /// Story chunk; the constructor is private, so it is not built directly from outside the class.
    /// </summary>
    public sealed class RibbonChunkStoryCommand : RibbonChunkCommand
    {
        private RibbonChunkStoryCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Settings32);
        }

        public override string Text => Resources.Story;
    }
}
