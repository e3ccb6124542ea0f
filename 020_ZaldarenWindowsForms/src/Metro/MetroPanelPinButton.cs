/*
 * A pin toggle built on the panel collapse button. The drop arrow is hidden, the background is
 * cleared to the title colour, and the glyph comes from MetroRenderer.DrawPin. That glyph is drawn
 * in the inherited state-dependent colour and reflects IsPinned.
 */
using System.Drawing;
using Zaldaren.Windows.Forms.Properties;

namespace Zaldaren.Windows.Forms.Metro {
    public class MetroPanelPinButton : MetroPanelCollapseButton {
        private bool isPinned;

        public bool IsPinned {
            get => this.isPinned;
            set {
                // Setting the same value is a no-op. A change invalidates, so the glyph
                // updates right away.
                if (this.isPinned == value) {
                    return;
                }
                this.isPinned = value;
                Invalidate();
            }
        }

        public MetroPanelPinButton() {
            ShowDropArrow = false;
            Tooltip = Properties.Resources.PinButtonTooltip;
        }

        protected override void PaintBackground(Graphics graphics, Rectangle bounds) {
            graphics.Clear(MetroTheme.ColorTable.WindowTitleColor);
        }

        /// <summary>
        /// Any image is ignored; the pin glyph is always drawn in its current pinned or unpinned
        /// form.
        /// </summary>
        protected override void PaintImage(Graphics graphics, Rectangle bounds) {
            MetroRenderer.DrawPin(graphics, bounds, this.DropArrowColor, this.IsPinned);
        }
    }
}
