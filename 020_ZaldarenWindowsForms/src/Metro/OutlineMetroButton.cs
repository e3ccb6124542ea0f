/*
 * A button that paints and lays itself out through the static OutlineMetroButtonRenderer. Each
 * paint and layout override forwards to a renderer method and passes this control. The control's
 * explicit interface members supply the state the renderer reads: enabled, hot, pressed, border
 * width and image. The Text setter keeps the text in its own field and resizes the button to fit
 * on every assignment.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro
{
    using System.Drawing.Drawing2D;

    public class OutlineMetroButton : MetroButton, IOutlineMetroButtonRendererControl
    {
        private string hz;
        public OutlineMetroButton()
        {
            this.ForeColor = OutlineMetroButtonRenderer.DefaultFontColor;
        }

        public override string Text
        {
            get => hz;
            set
            {
                // Width is recomputed on every assignment, but the repaint and TextChanged happen
                // only when the string differs.
                var changed = this.hz != value;
                this.hz = value;
                this.SetWidth();
                if (changed)
                {
                    this.Invalidate();
                    this.OnTextChanged(System.EventArgs.Empty);
                }
            }
        }

        public Font CustomFont { get; set; }

        public Color CustomForeColor
        {
            get => ForeColor;
            set => ForeColor = value;
        }

        /// <summary>
        /// This is the size before any text is assigned; each Text assignment then replaces the
        /// width.
        /// </summary>
        protected override Size DefaultSize => new Size(130, 30);

        int IOutlineMetroButtonRendererControl.BorderWidth => OutlineMetroButtonRenderer.DefaultBorderWidth;

        /// <summary>
        /// When this is true the renderer measures content from x = 1 instead of from the bounds'
        /// left edge.
        /// </summary>
        bool IOutlineMetroButtonRendererControl.ContentIgnoresBoundsX => true;

        ColorMatrix IOutlineMetroButtonRendererControl.DisabledImageColorMatrix => OutlineMetroButtonRenderer.DisabledImageColorMatrix;

        bool IOutlineMetroButtonRendererControl.IsEnabled => Enabled;

        bool IOutlineMetroButtonRendererControl.IsHot => MouseIsOver;

        bool IOutlineMetroButtonRendererControl.IsPressed => (Down || MouseIsPressed);

        /// <summary>
        /// The border is drawn only while FlatAppearance.BorderSize is positive, but its thickness
        /// comes from BorderWidth.
        /// </summary>
        bool IOutlineMetroButtonRendererControl.UseBorder => FlatAppearance.BorderSize > 0;

        protected override Color FillColor => OutlineMetroButtonRenderer.GetFillColor(this);

        TextFormatFlags IOutlineMetroButtonRendererControl.CreateTextFormatFlags()
        {
            return CreateTextFormatFlags();
        }

        protected override void PaintBackground(Graphics graphics, Rectangle bounds)
        {
            OutlineMetroButtonRenderer.PaintBackground(graphics, bounds, this);
        }

        protected override void PaintImage(Graphics graphics, Rectangle bounds, Image image)
        {
            OutlineMetroButtonRenderer.PaintImage(graphics, bounds, image, this);
        }

        protected override void PaintBorder(Graphics graphics, GraphicsPath path)
        {
            OutlineMetroButtonRenderer.PaintBorder(graphics, path, this);
        }

        protected override void PaintText(Graphics graphics, Rectangle bounds)
        {
            OutlineMetroButtonRenderer.PaintText(graphics, bounds, this);
        }

        protected override Rectangle GetImageRectangle(Graphics g, Rectangle bounds, int imageWidth, int imageHeight)
        {
            return OutlineMetroButtonRenderer.GetImageRectangle(bounds, imageWidth, imageHeight, this);
        }

        protected override Rectangle GetTextRectangle(Graphics g, Rectangle defaultBounds)
        {
            return OutlineMetroButtonRenderer.GetTextRectangle(defaultBounds, this);
        }

        private void SetWidth()
        {
            // Example: a 16-pixel image and 80-pixel text make the button 116 pixels wide,
            // measured against the current client size.
            Width = OutlineMetroButtonRenderer.CalculateTextWidth(this, ClientRectangle.Size);
        }

        /// <summary>
        /// A new brush is returned on each call, and PaintBorder disposes it after drawing.
        /// </summary>
        Brush IOutlineMetroButtonRendererControl.GetBorderBrush(GraphicsPath path) => OutlineMetroButtonRenderer.GetDefaultBorderBrush(this);

        Image IOutlineMetroButtonRendererControl.Image => this.Image;
    }
}
