/*
 * Adds a ribbon command that opens the localization help dialog modally, centered on the main
 * form. Each update refreshes its state: it is enabled only while a project is open, and hidden
 * while the localization feature is unavailable.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Localization;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Forms;

namespace ElbeLia.Commands
{
    public class RibbonLocalizationHelpMenuCommand : BaseCommand
    {
        public override string Text { get => Resources.RibbonLocalizationHelpCommandText; }

        public override string ToolTipTitle { get => Resources.RibbonLocalizationHelpCommandTooltip; }

        public RibbonLocalizationHelpMenuCommand()
        {
            this.Events = ProjectEvent.None;
            this.Image = StockResources.GetSharedImage(StockImages.Help32);
        }

        protected override void OnExecute(params object[] values)
        {
            // The main form's handle is the owner, so the dialog blocks it until closed.
            new LocalizationHelpFeedbackDialog().ShowCenteredDialog(MainFormBase.Current.Handle);
        }

        protected override void OnUpdate()
        {
            // Enabled and Visible are set separately, so the command can show disabled when no
            // project is open.
            Enabled = HasProject;
            Visible = Features.Localization.IsAvailable();
        }
    }
}
