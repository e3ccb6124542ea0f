/*
 * Defines a ribbon command bound to the in-storyline diagnostics feature, supplying its localized
 * label, tooltip title, shared stock image and quick-access key.
 */
using System.Windows.Forms;
using Zaldaren.Resources;

using StockResources = Zaldaren.Resources.StockResources;



namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonDiagnosticsCommand : FeatureCommand
    {
        private RibbonDiagnosticsCommand()
        {
            // No keyboard shortcut is assigned, so the command is reached through the ribbon or
            // the "DI" quick-access key.
            Shortcut = Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.System_Emoji__2A);
            QuickAccessKey = "DI";
        }

        public override Configuration.IFeature Feature
        {
            get { return Configuration.Features.InStorylineDiagnostics; }
        }

        public override string Text
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.Diagnostics;
            }
        }

        public override string ToolTipTitle
        {
            // Reuses Text, so the tooltip title always matches the localized label.
            get { return Text; }
        }

        protected override void OnExecute(params object[] values)
        {

        }
    }
}
