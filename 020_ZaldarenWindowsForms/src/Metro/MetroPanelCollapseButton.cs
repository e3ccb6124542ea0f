/*
 * A borderless MetroToolButton whose fill and glyph colours follow mouse state from the shared
 * colour table, with pressed taking priority over hover and hover over normal. It shows a drop
 * arrow and the collapse tooltip. Its PaintBackground draws nothing, while the close and pin
 * subclasses override it to clear with the title colour.
 */
using System.Drawing;
using Zaldaren.Windows.Forms.Properties;

namespace Zaldaren.Windows.Forms.Metro {
    public class MetroPanelCollapseButton : MetroToolButton {
        protected override Color FillColor {
            get {
                if (this.MouseIsPressed) {
                    return this.ColorTable.CaptionButtonPushedColor;
                }
                if (this.MouseIsOver) {
                    return this.ColorTable.CaptionButtonHoverColor;
                }
                return this.ColorTable.ToolButtonNormalColor;
            }
        }

        /// <summary>
        /// Disabled is tested first, so a disabled button never shows the pressed or hover glyph
        /// colours. The fill colour ignores Enabled.
        /// </summary>
        public override Color DropArrowColor {
            get {
                if (!this.Enabled) {
                    return this.ColorTable.CaptionGlyphDisabledColor;
                }
                if (this.MouseIsPressed) {
                    return this.ColorTable.CaptionGlyphPushedColor;
                }
                if (this.MouseIsOver) {
                    return this.ColorTable.CaptionGlyphHoverColor;
                }
                return this.ColorTable.TimelineCollapseButtonColor;
            }
        }

        public MetroPanelCollapseButton() {
            this.FlatAppearance.BorderSize = 0;
            ShowDropArrow = true;
            Tooltip = Properties.Resources.Collapse;
        }

        protected override void PaintBackground(Graphics graphics, Rectangle bounds) { }
    }
}
