/*
 * Wraps RibbonResultSlideCombo as a ribbon widget command with empty text and tooltip title.
 * ResultsCombo creates the combo on first access and sets its Command to this command. Unlike most
 * combos here, it refreshes on CurrentSlideChanged rather than HistoryChanged, and each update
 * calls the combo's UpdateCombo; OnExecute does nothing.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using Zaldaren.Design.Commands;
    using Zaldaren.Ribbon.Items;
    using ElbeLia.Properties;
    using Zaldaren.Windows.Forms.Commands;

    /// <summary>
    /// Combo box - Form View - Results slide
    /// </summary>
    internal class RibbonFormViewResultsGradedCommand : BaseCommand, IRibbonWidgetCommand {

        private RibbonResultSlideCombo combo;
        public RibbonResultSlideCombo ResultsCombo {
            get {
                if (this.combo == null) {
                    this.combo = new RibbonResultSlideCombo();
                    this.combo.Command = this;
                }

                return this.combo;
            }
        }


        public RibbonFormViewResultsGradedCommand() {
            this.Events = ProjectEvent.CurrentSlideChanged;
        }

        public override string ToolTipTitle => string.Empty;

        public override string Text => string.Empty;

        public WidgetBase Widget => this.ResultsCombo;

        protected override void OnUpdate() {
            this.ResultsCombo.UpdateCombo();
        }

        protected override void OnExecute(params object[] values) {
        }
    }
}
