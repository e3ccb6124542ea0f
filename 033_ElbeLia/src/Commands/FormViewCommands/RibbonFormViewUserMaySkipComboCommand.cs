/*
 * Wraps RibbonSkipCombo as a ribbon widget command with empty text and a user-may-skip tooltip.
 * SkipComboBox creates the combo on first access and sets its Command to this command. Each
 * update, triggered on HistoryChanged, calls the combo's Update; OnExecute does nothing.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using Zaldaren.Design.Commands;
    using Zaldaren.Ribbon.Items;
    using ElbeLia.Properties;
    using Zaldaren.Windows.Forms.Commands;

    /// <summary>
    /// Combo box - Form View - User May Skip
    /// </summary>
    internal class RibbonFormViewUserMaySkipComboCommand : BaseCommand, IRibbonWidgetCommand {

        private RibbonSkipCombo combo;
        public RibbonSkipCombo SkipComboBox {
            get {
                if (this.combo == null) {
                    this.combo = new RibbonSkipCombo();
                    this.combo.Command = this;
                }

                return this.combo;
            }
        }


        public RibbonFormViewUserMaySkipComboCommand() {
            this.Events = ProjectEvent.HistoryChanged;
            this.QuickAccessKey = "S";
        }

        public override string Text => string.Empty;

        public override string ToolTipTitle => Resources.UserMaySkipToolTip;

        public WidgetBase Widget => this.SkipComboBox;

        protected override void OnUpdate() {
            this.SkipComboBox.Update();
        }

        protected override void OnExecute(params object[] values) {
        }
    }
}
