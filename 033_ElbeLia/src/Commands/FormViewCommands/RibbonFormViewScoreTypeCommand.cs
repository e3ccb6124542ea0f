/*
 * Ribbon widget command for the score-type combo, refreshed through the combo's Update on every
 * HistoryChanged update.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using System.Drawing;
    using Zaldaren.Design.Commands;
    using Zaldaren.Ribbon.Items;
    using ElbeLia.Properties;
    using Zaldaren.Windows.Forms.Commands;

    /// <summary>
    /// Combo box - Form View - Score Type
    /// </summary>
    internal class RibbonFormViewScoreTypeCommand : BaseCommand, IRibbonWidgetCommand {

        private RibbonScoreTypeCombo combo;
        /// <summary>
        /// Builds the combo on first access and links it back to this command, so later accesses
        /// return the same instance.
        /// </summary>
        public RibbonScoreTypeCombo ScoreComboBox {
            get {
                if (this.combo == null) {
                    this.combo = new RibbonScoreTypeCombo();
                    this.combo.Command = this;
                }

                return this.combo;
            }
        }


        public RibbonFormViewScoreTypeCommand() {
            this.Events = ProjectEvent.HistoryChanged;
            this.QuickAccessKey = "SC";
        }

        public override string ToolTipTitle => Resources.ScoreTypeToolTip;

        public override string Text => string.Empty;

        public WidgetBase Widget => this.ScoreComboBox;

        protected override void OnUpdate() {
            this.ScoreComboBox.Update();
        }

        protected override void OnExecute(params object[] values) {
        }
    }

    /// <summary>
    /// Hotspot variant whose constructor resizes the inherited combo.
    /// </summary>
    internal sealed class RibbonFormViewScoreTypeHotspotCommand : RibbonFormViewScoreTypeCommand {
        public RibbonFormViewScoreTypeHotspotCommand() {
            this.ScoreComboBox.DisplaySize = new Size(100, 18);
            // Width becomes 100 while the existing drop-down height is kept.
            this.ScoreComboBox.DropDownSize = new Size(100, this.ScoreComboBox.DropDownSize.Height);
            foreach (GalleryButton item in this.ScoreComboBox.Items) {
                // Items at 96 pixels fit the 100-pixel drop-down with 4 pixels to spare, the same
                // margin as 66-pixel items in a 70-pixel drop-down.
                item.MinimumSize = new Size(96, 22);
            }
        }
    }

}
