/*
 * Static ribbon label showing the submit caption with a submit icon and an empty tooltip title. It
 * sets no events, and its update and execute handlers are empty.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using System.Drawing;
    using Zaldaren.Design.Commands;
    using Zaldaren.Resources;
    using ElbeLia.Properties;

    /// <summary>
    /// Label - Form View - Submit Label
    /// </summary>
    internal sealed class RibbonFormViewSubmitHotspotLabelCommand : BaseCommand {

        public override string Text => Resources.SubmitColon;

        public override string ToolTipTitle => string.Empty;

        internal RibbonFormViewSubmitHotspotLabelCommand() {
            this.Image = StockResources.GetSharedImage(StockImages.Submit16x16);
        }

        protected override void OnExecute(params object[] values) {
        }

        protected override void OnUpdate() {
        }
    }
}
