/*
 * Static ribbon label that pairs the RequireColon caption with an eye-slash icon and an empty
 * tooltip title. It sets no events, and its update and execute handlers do nothing.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using Zaldaren.Design.Commands;
    using Zaldaren.Resources;
    using ElbeLia.Properties;

    /// <summary>
    /// Label - Form View - User May Skip Label
    /// </summary>
    internal class RibbonFormViewUserMaySkipLabelCommand : BaseCommand {

        public override string Text => Resources.RequireColon;

        public override string ToolTipTitle => string.Empty;

        public RibbonFormViewUserMaySkipLabelCommand() {
            this.Image = StockResources.GetSharedImage(StockImages.EyeSlash);
        }

        protected override void OnExecute(params object[] values) {
        }

        protected override void OnUpdate() {
        }
    }
}
