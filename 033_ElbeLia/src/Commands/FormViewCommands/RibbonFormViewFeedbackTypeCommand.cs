/*
 * Wraps RibbonFeedbackTypeCombo as a ribbon widget command with empty text. FeedbackComboBox
 * creates the combo on first access and links it back through its Command property. Each
 * HistoryChanged-driven update asks the combo to rebuild its visible items, size and selection
 * from the current interaction. Choices are written back by the combo's own selection handler, so
 * OnExecute does nothing.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using Zaldaren.Design.Commands;
    using Zaldaren.Ribbon.Items;
    using ElbeLia.Properties;
    using Zaldaren.Windows.Forms.Commands;

    /// <summary>
    /// Combo box - Form View - Feedback
    /// </summary>
    internal class RibbonFormViewFeedbackTypeCommand : BaseCommand, IRibbonWidgetCommand {

        /// <summary>
        /// Subclass constructors resize this combo, so it is created while the command is still
        /// being constructed.
        /// </summary>
        private RibbonFeedbackTypeCombo combo;
        public RibbonFeedbackTypeCombo FeedbackComboBox {
            get {
                if (this.combo == null) {
                    this.combo = new RibbonFeedbackTypeCombo();
                    this.combo.Command = this;
                }

                return this.combo;
            }
        }


        public RibbonFormViewFeedbackTypeCommand() {
            this.Events = ProjectEvent.HistoryChanged;
            this.QuickAccessKey = "FT";
        }

        public override string Text => string.Empty;

        public override string ToolTipTitle => Resources.FeebackTypeToolTip;

        public WidgetBase Widget => this.FeedbackComboBox;

        protected override void OnUpdate() {
            this.FeedbackComboBox.Update();
        }

        protected override void OnExecute(params object[] values) {
        }
    }
}
