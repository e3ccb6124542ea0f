/*
 * Ribbon label showing the score caption with a trophy icon and an empty tooltip title. It is
 * registered for CurrentSlideChanged, but its update handler is empty, so those refreshes change
 * nothing defined in this class.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using Zaldaren.Design.Commands;
    using Zaldaren.Resources;
    using ElbeLia.Properties;

    /// <summary>
    /// Label - Form View - Score Label
    /// </summary>
    internal class RibbonFormViewScoreLabelCommand : BaseCommand {

        public override string Text => Resources.ScoreColon;

        public override string ToolTipTitle => string.Empty;

        public RibbonFormViewScoreLabelCommand() {
            this.Image = StockResources.GetSharedImage(StockImages.Trophy16x16);
            this.Events = ProjectEvent.CurrentSlideChanged;
        }

        protected override void OnExecute(params object[] values) {
        }

        protected override void OnUpdate() {
        }
    }
}
