/*
 * Shows the attempts caption with a label icon and refreshes on CurrentSlideChanged. OnUpdate
 * disables it for survey interactions; when there is no interaction, Enabled keeps its previous
 * value.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using Zaldaren.Design.Commands;
    using Zaldaren.Resources;
    using ElbeLia.Commands.TabCommands;

    /// <summary>
    /// Label - Form View - Attempts Label
    /// </summary>
    internal class RibbonFormViewAttemptsLabelCommand : BaseCommand {

        public override string Text => Properties.Resources.AttemptsColon;

        public override string ToolTipTitle => string.Empty;

        public RibbonFormViewAttemptsLabelCommand() {
            this.Image = StockResources.GetSharedImage(StockImages.Label16x16);
            this.Events = ProjectEvent.CurrentSlideChanged;
        }

        protected override void OnExecute(params object[] values) {
        }

        protected override void OnUpdate() {
            var interaction = RibbonTabQuestionCommand.GetInteraction();
            if (interaction != null) {
                this.Enabled = !interaction.IsSurvey;
            }
        }
    }
}
