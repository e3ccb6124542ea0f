/*
 * Exposes the attempts combo box as a ribbon widget command, creating the combo on first access
 * and pointing its Command back at this command. On HistoryChanged it refreshes the combo, enables
 * itself only when an interaction exists and is not a survey, and refreshes the widget. The
 * hotspot subclass resizes the same combo.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using System.Drawing;
    using Zaldaren.Design.Commands;
    using Zaldaren.Ribbon.Items;
    using ElbeLia.Commands.TabCommands;
    using ElbeLia.Properties;
    using Zaldaren.Windows.Forms.Commands;

    /// <summary>
    /// Combo box - Form View - Attempts
    /// </summary>
    internal class RibbonFormViewAttemptsCommand : BaseCommand, IRibbonWidgetCommand {

        private RibbonAttemptsCombo combo;
        /// <summary>
        /// Lazily creates the combo; subclass constructors that touch this property create it
        /// during construction.
        /// </summary>
        public RibbonAttemptsCombo AttemptsCombo {
            get {
                if (this.combo == null) {
                    this.combo = new RibbonAttemptsCombo();
                    this.combo.Command = this;
                }

                return this.combo;
            }
        }


        public RibbonFormViewAttemptsCommand() {
            this.Events = ProjectEvent.HistoryChanged;
            this.QuickAccessKey = "AM";
        }

        public override string ToolTipTitle {
            get {
                
                // Reads Enabled, so the tooltip reflects whatever the last OnUpdate decided.
                if (this.Enabled)
                    return Resources.AttemptsToolTipEnabled;

                return Resources.AttemptsToolTipNotEnabled;
            }
        }

        public override string Text => string.Empty;

        public WidgetBase Widget => this.AttemptsCombo;

        /// <summary>
        /// Attempts are disabled when no question is selected or for surveys (as the question
        /// list's attempts cell).
        /// </summary>
        protected override void OnUpdate() {
            // The combo is refreshed before Enabled is recomputed from the interaction.
            this.AttemptsCombo.Update();

            var interaction = TabCommands.RibbonTabQuestionCommand.GetInteraction();
            this.Enabled = interaction != null && !interaction.IsSurvey;

            this.Refresh();
        }

        protected override void OnExecute(params object[] values) {
        }
    }

    /// <summary>
    /// Hotspot variant that resizes the inherited combo right after the base constructor.
    /// </summary>
    internal sealed class RibbonFormViewAttemptsHotspotCommand : RibbonFormViewAttemptsCommand {
        public RibbonFormViewAttemptsHotspotCommand() {
            this.AttemptsCombo.DisplaySize = new Size(100, 18);
            // Only the width changes to 100; the drop-down keeps its current height, and 96-pixel
            // items leave 4 pixels of margin.
            this.AttemptsCombo.DropDownSize = new Size(100, this.AttemptsCombo.DropDownSize.Height);
            foreach (GalleryButton item in this.AttemptsCombo.Items) {
                item.MinimumSize = new Size(96, 22);
            }
        }
    }
}
