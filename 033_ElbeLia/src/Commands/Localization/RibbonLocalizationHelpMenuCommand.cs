/*
 * Ribbon command for the localization help entry. It shows a fixed text and the stock unknown
 * image, listens to no project events, does nothing when executed, and is enabled only while a
 * project is open.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Properties;

namespace ElbeLia.Commands.Localization
{
    public class RibbonLocalizationHelpMenuCommand : BaseCommand
    {
        public override string Text => Resources.RibbonLocalizationHelpCommandText;
        public override string ToolTipTitle => string.Empty;



        public RibbonLocalizationHelpMenuCommand() : base()
        {
            Events = ProjectEvent.None;

            Image = StockResources.GetSharedImage(StockImages.Unknown);
        }


        protected override void OnExecute(params object[] values)
        {

        }

        protected override void OnUpdate()
        {
            Enabled = HasProject;
            Visible = true;
        }
    }
}
