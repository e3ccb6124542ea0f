/*
 * Plain ribbon label showing the results-slide caption, with no icon, no events and an empty
 * tooltip title; its update and execute handlers do nothing.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using Zaldaren.Design.Commands;
    using ElbeLia.Properties;

    /// <summary>
    /// Label - Form View - Show Results slide
    /// </summary>
    internal sealed class RibbonFormViewResultsLabelCommand : BaseCommand {

        public override string Text => Resources.ResultsSlideColon;

        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values) {
        }

        protected override void OnUpdate() {
        }
    }
}
