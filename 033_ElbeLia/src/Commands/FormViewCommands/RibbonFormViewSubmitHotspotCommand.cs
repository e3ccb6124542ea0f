/*
 * Ribbon widget command for the hotspot submit combo, refreshed through the combo's Update on
 * HistoryChanged. The constructor creates the combo and sizes it.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using System.Drawing;
    using Zaldaren.Design.Commands;
    using Zaldaren.Ribbon.Items;
    using ElbeLia.Properties;
    using Zaldaren.Windows.Forms.Commands;

    internal sealed class RibbonFormViewSubmitHotspotCommand : BaseCommand, IRibbonWidgetCommand {

        private RibbonSubmitCombo combo;
        public RibbonSubmitCombo SubmitCombo {
            get {
                if (this.combo == null) {
                    this.combo = new RibbonSubmitCombo();
                    this.combo.Command = this;
                }

                return this.combo;
            }
        }

        internal RibbonFormViewSubmitHotspotCommand() {
            
            this.Events = ProjectEvent.HistoryChanged;
            this.QuickAccessKey = "SM";

            // Sizing uses the combo created here by the first SubmitCombo access.
            this.SubmitCombo.DisplaySize = new Size(100, 18);
            // The drop-down width must be set before the item loop, because each item's width is
            // derived from it.
            this.SubmitCombo.DropDownSize = new Size(this.SubmitCombo.CalculatedDropDownWidth, this.SubmitCombo.DropDownSize.Height);
            foreach (GalleryButton item in this.SubmitCombo.Items) {
                // Items are 4 pixels narrower than the drop-down; a calculated width of 120 gives
                // 116-pixel items.
                item.MinimumSize = new Size(this.SubmitCombo.DropDownSize.Width - 4, 22);
            }
        }

        public override string ToolTipTitle => Resources.SubmitHotspotToolTip;

        public override string Text => string.Empty;

        public WidgetBase Widget => this.SubmitCombo;

        protected override void OnUpdate() {
            this.SubmitCombo.Update();
        }

        protected override void OnExecute(params object[] values) {
        }
    }
}
