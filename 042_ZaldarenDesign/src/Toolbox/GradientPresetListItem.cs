namespace Zaldaren.Design.Toolbox
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    using Zaldaren.Drawing.Drawing2D;
    using Zaldaren.Windows.Forms;

    /// <summary>
    /// Provides a list item for Gradient Presets
    /// </summary>
    public sealed class GradientPresetListItem : DropDownListItem
    {
        /// <summary>
        /// The preset supplies the name, stops, blend and localized description, so this item holds
        /// no copies of its own.
        /// </summary>
        private readonly GradientPreset gradientPreset;

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public String Name
        {
            get
            {
                return gradientPreset.Name;
            }
        }

        /// <summary>
        /// Gets the stops.
        /// </summary>
        /// <value>
        /// The stops.
        /// </value>
        public ColorStop[] Stops
        {
            get
            {
                return gradientPreset.Stops;
            }
        }

        /// <summary>
        /// Gets the color blend.
        /// </summary>
        /// <value>
        /// The color blend.
        /// </value>
        public ColorBlend ColorBlend
        {
            get
            {
                return gradientPreset.ColorBlend;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GradientPresetListItem"/> class.
        /// </summary>
        /// <param name="gradientPreset">The gradient preset.</param>
        public GradientPresetListItem(GradientPreset gradientPreset)
        {
            this.gradientPreset = gradientPreset;
            // The tooltip and the displayed text both come from the localized description, so
            // hovering repeats the label.
            tooltip = gradientPreset.LocalizedDescription;
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public override String Text
        {
            get
            {
                return gradientPreset.LocalizedDescription;
            }
        }

        /// <summary>
        /// Draws the preview.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="rect">The rectangle.</param>
        public override void DrawPreview(Graphics g, Rectangle rect)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                var bounds = rect;

                g.SmoothingMode = SmoothingMode.AntiAlias;

                // Each corner arc sits in an 8 by 8 box (twice the 4 pixel radius); for a 40 by 20
                // swatch at the origin the right arcs start at x 31 and the bottom arcs at y 11.
                int arcRectangleWidth = 4;
                float propWidth = arcRectangleWidth * 2;
                float propHeight = arcRectangleWidth * 2;
                float rectangleLeft = bounds.Left;
                // The extra pixel keeps the right and bottom edges inside the rectangle so the
                // border pen is not clipped.
                float rectangleRight = bounds.Left + (bounds.Width - (propWidth + 1));
                float rectangleTop = bounds.Top;
                float rectangleBottom = bounds.Top + (bounds.Height - (propHeight + 1));
                // The arcs go clockwise from the top right corner, each sweeping 90 degrees, so
                // consecutive arcs join into one outline.
                path.AddArc(rectangleRight, rectangleTop, propWidth, propHeight, 270, 90);
                path.AddArc(rectangleRight, rectangleBottom, propWidth, propHeight, 360, 90);
                path.AddArc(rectangleLeft, rectangleBottom, propWidth, propHeight, 90, 90);
                path.AddArc(rectangleLeft, rectangleTop, propWidth, propHeight, 180, 90);
                path.CloseAllFigures();
                // The two empty colors are placeholders; the interpolation colors set next decide
                // the fill, and the 90 degree angle runs the gradient top to bottom.
                using (var brush = new LinearBrush(bounds, System.Drawing.Color.Empty, System.Drawing.Color.Empty, 90))
                {
                    brush.Brush.InterpolationColors = ColorBlend;
                    g.FillPath(brush.Brush, path);
                }

                // draw border
                using (var pen = new Pen(Color.FromArgb(97, 163, 197)))
                {
                    // The border is drawn after the fill so the fill does not cover it.
                    g.DrawPath(pen, path);
                }
            }
        }
    }
}
