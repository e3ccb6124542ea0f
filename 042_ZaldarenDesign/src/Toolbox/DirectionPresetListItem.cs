/*
 * Draws the small preview swatch for one gradient preset in a toolbox drop-down. The preview is a
 * rounded rectangle filled in one of two ways. A linear gradient fills it with a LinearBrush at
 * Angle using ColorBlend. Any other gradient type builds a PathGradientBrush over an ellipse,
 * rectangle or the outline itself, fed by PathColorBlend. For the angles 45, 135, 225 and 315 the
 * brush's centre sits on a corner of the rect; any other angle centres it. Both blend properties
 * build their ColorBlend from the stops on first read and cache it in the colorblend field.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Drawing.Imaging;
using Zaldaren;

namespace Zaldaren.Design.Toolbox
{
    internal sealed class DirectionPresetListItem : DropDownListItem
    {
        private readonly int angle;
        private float position;
        private readonly ColorStop[] stops;
        private ColorBlend colorblend;
        private readonly GradientType type = GradientType.Linear;

        public DirectionPresetListItem(GradientType type, ColorStop[] stops, int angle, float position, string name)
        {
            this.stops = stops;
            this.angle = angle;
            this.type = type;
            this.position = position;
            // The display name is kept only as the inherited tooltip text.
            tooltip = name;
        }

        public override void DrawPreview(Graphics g, Rectangle rect)
        {
            using (GraphicsPath gp = new GraphicsPath())
            {
                Rectangle r = rect;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // The corner arcs are 8 pixels across. The right and bottom origins step back by
                // that width plus one, so the arcs and the one-pixel outline stay inside rect. For
                // example, Left 0 and Width 40 give right = 31, and that arc spans 31 to 39.
                int halfWidthHeight = 4;
                var width = halfWidthHeight * 2;
                var height = halfWidthHeight * 2;
                var left = r.Left + 0;
                var right = r.Left + (r.Width - (width + 1));
                var top = r.Top + 0;
                var bottom = r.Top + (r.Height - (height + 1));

                // Draw a rounded rectangle that is as close to the full
                // bounds of the fill page as possible.
                gp.AddArc(right, top, width, height, 270, 90);
                gp.AddArc(right, bottom, width, height, 360, 90);
                gp.AddArc(left, bottom, width, height, 90, 90);
                gp.AddArc(left, top, width, height, 180, 90);
                gp.CloseAllFigures();

                if (type == GradientType.Linear)
                {
                    // The brush's own two colours play no part in the result, because
                    // InterpolationColors, set next, supplies the whole colour sequence.
                    using (LinearBrush lgBrush = new LinearBrush(r, Color.Empty, Color.Empty, Angle))
                    {
                        lgBrush.Brush.InterpolationColors = ColorBlend;
                        g.FillPath(lgBrush.Brush, gp);
                    }
                }
                else
                {
                    using (var path = new GraphicsPath())
                    {
                        if (type == GradientType.Radial)
                        {
                            // For a corner angle, the circle is centred on the matching corner.
                            // Its radius is the distance from there to the opposite corner, so the
                            // circle covers the whole rect and the gradient spreads from that
                            // corner.
                            if (Angle == 225)
                            {
                                float r2 = ImagingHelper.Distance(r.Location, new PointF(r.Right, r.Bottom));
                                path.AddEllipse(r.Right - r2, r.Bottom - r2, r2 * 2, r2 * 2);
                            }
                            else if (Angle == 135)
                            {
                                float r2 = ImagingHelper.Distance(new PointF(r.Right, r.Top), new PointF(r.Left, r.Bottom));
                                path.AddEllipse(r.Right - r2, r.Top - r2, r2 * 2, r2 * 2);
                            }
                            else if (Angle == 45)
                            {
                                float r2 = ImagingHelper.Distance(new PointF(r.Left, r.Top), new PointF(r.Right, r.Bottom));
                                path.AddEllipse(r.Left - r2, r.Top - r2, r2 * 2, r2 * 2);
                            }
                            else if (Angle == 315)
                            {
                                float r2 = ImagingHelper.Distance(new PointF(r.Left, r.Bottom), new PointF(r.Right, r.Top));
                                path.AddEllipse(r.Left - r2, r.Bottom - r2, r2 * 2, r2 * 2);
                            }
                            else
                            {
                                // Any other angle uses a circle about the rect's centre whose
                                // radius reaches the top-left corner, so the circle encloses all
                                // four corners.
                                var center = new PointF(r.Left + r.Width / 2f, r.Top + r.Height / 2f);
                                float r2 = ImagingHelper.Distance(r.Location, center);
                                path.AddEllipse(center.X - r2, center.Y - r2, r2 * 2, r2 * 2);
                            }
                        }
                        else if (type == GradientType.Rectangular)
                        {
                            // A rectangular gradient uses rect itself as the brush boundary.
                            path.AddRectangle(r);
                        }
                        else
                        {  // Paths...
                            // Every remaining type uses a copy of the rounded outline as the brush
                            // boundary.
                            path.AddPath(gp, false);
                        }
                        // The fill is skipped when the boundary path has empty bounds, as with a
                        // zero-sized rect, so no PathGradientBrush is built from it.
                        if (!path.GetBounds().IsEmpty)
                        {
                            using (PathGradientBrush pto_brush = new PathGradientBrush(path))
                            {
                                pto_brush.InterpolationColors = PathColorBlend;
                                // The centre point matches the corner chosen for the radial circle
                                // above, so the gradient's centre colour sits at that corner.
                                // Rectangular and path types get a corner centre for the same four
                                // angles.
                                switch (Angle)
                                {
                                    case 225:
                                        pto_brush.CenterPoint = new PointF(r.Right, r.Bottom);
                                        break;
                                    case 315:
                                        pto_brush.CenterPoint = new PointF(r.Left, r.Bottom);
                                        break;
                                    case 135:
                                        pto_brush.CenterPoint = new PointF(r.Right, r.Top);
                                        break;
                                    case 45:
                                        pto_brush.CenterPoint = new PointF(r.Left, r.Top);
                                        break;
                                    default:
                                        pto_brush.CenterPoint = new PointF(r.Left + (r.Width / 2), r.Top + (r.Height / 2));
                                        break;
                                }
                                // The brush is shaped by path, but the fill uses gp, so the
                                // gradient is clipped to the rounded outline.
                                g.FillPath(pto_brush, gp);
                            }
                        }
                    }
                }

                // The outline is drawn after the fill so that it stays visible on top.
                using (Pen defaultPen = new Pen(Color.FromArgb(134, 156, 191)))
                {
                    g.DrawPath(defaultPen, gp);
                }
            }
        }


        public int Angle => angle;


        /// <summary>
        /// Pads the stops with copies of the first and last colours at 0 and 1, so the blend spans
        /// the full range. Stop positions are percentages. Stops at 20 (A) and 80 (B) give
        /// positions [0, .2, .8, 1] and colours [A, A, B, B]. An empty stops array throws at
        /// stops[0].
        /// </summary>
        public ColorBlend ColorBlend
        {
            get
            {
                if (colorblend == null)
                {
                    colorblend = new ColorBlend(stops.Length + 2);
                    colorblend.Positions[0] = 0f;
                    colorblend.Colors[0] = stops[0].ColorValue;
                    for (int i = 0; i < stops.Length; i++)
                    {
                        colorblend.Positions[i + 1] = stops[i].Position / 100f;
                        colorblend.Colors[i + 1] = stops[i].ColorValue;
                    }
                    colorblend.Positions[stops.Length + 1] = 1f;
                    colorblend.Colors[stops.Length + 1] = stops[stops.Length - 1].ColorValue;
                }
                return colorblend;
            }
        }

        /// <summary>
        /// A path gradient blends from the boundary (position 0) to the centre point (position 1).
        /// The stops are therefore reversed and their positions mirrored, which puts the first stop
        /// at the centre. Stops at 20 (A) and 80 (B) give positions [0, .2, .8, 1] and colours [B,
        /// B, A, A].
        /// </summary>
        public ColorBlend PathColorBlend
        {
            get
            {
                if (colorblend == null)
                {
                    colorblend = new ColorBlend(stops.Length + 2);
                    colorblend.Positions[0] = 0f;
                    colorblend.Colors[0] = stops[stops.Length - 1].ColorValue;
                    for (int i = 0; i < stops.Length; i++)
                    {
                        int lastIndex = stops.Length - i - 1;
                        colorblend.Positions[i + 1] = (100 - stops[lastIndex].Position) / 100f;
                        colorblend.Colors[i + 1] = stops[lastIndex].ColorValue;
                    }
                    colorblend.Positions[stops.Length + 1] = 1f;
                    colorblend.Colors[stops.Length + 1] = stops[0].ColorValue;
                }
                return colorblend;
            }
        }
    }
}
