/*
 * Static ribbon label that shows the feedback caption beside a shared image icon, with an empty
 * tooltip title. Its update and execute handlers are empty, so nothing in this class changes its
 * state after construction.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using Zaldaren.Design.Commands;
    using Zaldaren.Resources;
    using ElbeLia.Properties;

    /// <summary>
    /// Label - Form View - Feedback Type Label
    /// </summary>
    internal class RibbonFormViewFeedbackTypeLabelCommand : BaseCommand {

        public override string Text => Resources.FeedbackColon;

        public override string ToolTipTitle => string.Empty;

        public RibbonFormViewFeedbackTypeLabelCommand() {
            this.Image = StockResources.GetSharedImage(StockImages.Image16x16);
        }

        protected override void OnExecute(params object[] values) {
        }

        protected override void OnUpdate() {
        }
    }
}
