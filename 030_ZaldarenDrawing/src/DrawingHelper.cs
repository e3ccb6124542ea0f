/*
 * Static helpers for WinForms painting: per-channel colour math, outline paths with rounded or
 * square corners, aspect-preserving fitting of one rectangle into another, and painted chrome such
 * as a stretched group-header strip and a state-dependent owner-drawn item background. Every
 * fitting method follows the same pattern: keep the incoming source, normalize both rectangles
 * through ImagingHelper, then centre and scale. Afterwards it mirrors the result when the original
 * source had a negative width or height. The ShrinkImageToFit overloads all funnel into the
 * RectangleF ShrinkRectangleToFit. DrawLayerBackground builds its outlines with GetRoundedPath or
 * GetRectangularPath.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Drawing
{
    public static class DrawingHelper
    {
        /// <summary>
        /// Loaded once, when the class is first used, from an image embedded in this assembly.
        /// DrawGroupHeader shares it across all calls and slices it into a 4-pixel left cap, a
        /// stretched middle and a 4-pixel right cap.
        /// </summary>
        private static readonly Image groupheader = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("Zaldaren.Drawing.Imaging.Resources.GroupHeader.png"));


        /// <summary>
        /// The result depends on b2. Below 128 it is 2·b1·b2/255, which darkens. Otherwise it is
        /// 255 − 2·(255−b1)(255−b2)/255, which lightens. Both results are clamped to 0..255 and
        /// then truncated. For example, b1=100 and b2=64 give 100·64·2/255 ≈ 50.2, which becomes
        /// 50. With b1=100 and b2=200, the code computes 255 − 155·55·2/255 ≈ 188.1, which becomes
        /// 188.
        /// </summary>
        private static byte BlendColor(byte b1, byte b2)
        {
            if (b2 < 128)
            {
                return (byte)(Math.Max(Math.Min(b1 / 255f * b2 / 255f * 255f * 2f, 255f), 0f));
            }
            else
            {
                return (byte)(Math.Max(Math.Min(255f - (255 - b1) / 255f * (255 - b2) / 255f * 255f * 2f, 255f), 0f));
            }
        }



        /// <summary>
        /// Applies the byte blend independently to alpha, red, green and blue, so the alpha of the
        /// result is blended by the same formula as the colour channels.
        /// </summary>
        public static Color BlendColor(Color color1, Color color2)
        {
            var a = BlendColor(color1.A, color2.A);
            var r = BlendColor(color1.R, color2.R);
            var g = BlendColor(color1.G, color2.G);
            var b = BlendColor(color1.B, color2.B);
            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Calculate the effective combination of alpha-blended colors.
        /// </summary>
        /// <param name="foreground">Color that will appear to be on top of the other.</param>
        /// <param name="background">Color that will appear to be below the other. Currently limited to opaque colors.</param>
        /// <returns>The combination of the two colors.</returns>
        /// <remarks>Calculations are based on https://msdn.microsoft.com/en-us/library/windows/desktop/aa970847.aspx</remarks>
        public static Color AlphaBlend(Color foreground, Color background)
        {
            // Only an opaque background is accepted; any other alpha throws before any channel is
            // computed.
            if (background.A != 255)
            {
                throw new ArgumentOutOfRangeException("This method isn't set up to handle a semi-transparent background");
            }

            // Only the foreground alpha weights the mix; the three-argument FromArgb below makes
            // the result fully opaque.
            var r = BlendChannel(foreground.R, background.R, foreground.A);
            var g = BlendChannel(foreground.G, background.G, foreground.A);
            var b = BlendChannel(foreground.B, background.B, foreground.A);

            return Color.FromArgb(r, g, b);
        }
        /// <summary>
        /// Linear mix weighted by alpha/255, rounded to the nearest integer. For example,
        /// foreground 200 over background 0 at alpha 128 gives 0.502·200 ≈ 100.4, which becomes
        /// 100.
        /// </summary>
        private static int BlendChannel(int foreground, int background, int alpha)
        {
            var fa = alpha / 255.0f;
            return (int)Math.Round(fa * foreground + (1f - fa) * background);
        }

        /// <summary>
        /// Square-cornered counterpart of GetRoundedPath, used by DrawLayerBackground when rounded
        /// is false.
        /// </summary>
        private static GraphicsPath GetRectangularPath(RectangleF bounds)
        {
            var path = new GraphicsPath();
            path.StartFigure();
            path.AddRectangle(bounds);
            path.CloseFigure();
            return path;
        }

        /// <summary>The rounded outline of a whole-pixel rectangle.</summary>
        public static GraphicsPath GetRoundedPath(this Rectangle bounds, int radius = 5) => GetRoundedPath((RectangleF)bounds, radius);

        /// <summary>
        /// The radius value is used as the full width and height of each corner arc. The right and
        /// bottom arcs start at width−(radius+1) and height−(radius+1), so the outline ends one
        /// unit inside the right and bottom edges. For bounds (0,0,20,10) with radius 5, the right
        /// arcs start at x=14 and span to x=19. The bottom arcs start at y=4.
        /// </summary>
        public static GraphicsPath GetRoundedPath(this RectangleF bounds, int radius = 5)
        {
            var path = new GraphicsPath();

            float diameter = radius;
            float arc_width = radius;
            float arc_height = radius;

            float left = bounds.Left;
            float right = bounds.Left + (bounds.Width - (diameter + 1));
            float top = bounds.Top;
            float bottom = bounds.Top + (bounds.Height - (arc_height + 1));

            // top right
            path.AddArc(right, top, arc_width, arc_height, 270, 90);

            // bottom right
            path.AddArc(right, bottom, arc_width, arc_height, 360, 90);

            // bottom left
            path.AddArc(left, bottom, arc_width, arc_height, 90, 90);

            // top left
            path.AddArc(left, top, arc_width, arc_height, 180, 90);

            // Consecutive arcs in the same figure are joined by straight edges; closing the figure
            // adds the final edge from the top-left arc back to the top-right arc.
            path.CloseAllFigures();
            return path;
        }

        /// <summary>
        /// Paints the header strip just above and to the left of control: 13 pixels left of it and
        /// 7 pixels above it. The strip is as tall as the embedded image. A null or hidden control
        /// draws nothing.
        /// </summary>
        public static void DrawGroupHeader(this Graphics g, Control control, bool useAbsoluteFormPosition = false)
        {
          
            if (control == null || !control.Visible)
            {
                return;
            }

            // The width mirrors the left margin on the right side of the parent's client area. For
            // example, a parent 300 wide with control.Left = 20 gives left = 7 and width = 286, so
            // the strip spans 7..293.
            int width = control.Parent.ClientSize.Width - ((control.Left - 13) * 2);
            int left = control.Left - 13;
            int top = control.Top - 7;

            // When requested and a form is found, only the position switches to form coordinates.
            // The width is still taken from the parent's client size.
            if (useAbsoluteFormPosition && control.FindForm() != null)
            {
                var locOnForm = LocationOnForm(control);
                left = locOnForm.X - 13;
                top = locOnForm.Y - 7;
            }

            var headerBounds = new Rectangle(left, top, width, groupheader.Height);

            // Cap slices are drawn at their native 4-pixel width so the image's ends are not
            // distorted. Only the middle slice stretches to fill width−8.
            g.DrawImage(groupheader, new Rectangle(headerBounds.Left, headerBounds.Top, 4, headerBounds.Height), new Rectangle(0, 0, 4, groupheader.Height), GraphicsUnit.Pixel);
            g.DrawImage(groupheader, new Rectangle(headerBounds.Left + 4, headerBounds.Top, headerBounds.Width - 8, headerBounds.Height), new Rectangle(4, 0, groupheader.Width - 8, groupheader.Height), GraphicsUnit.Pixel);
            g.DrawImage(groupheader, new Rectangle(headerBounds.Right - 4, headerBounds.Top, 4, headerBounds.Height), new Rectangle(groupheader.Width - 4, 0, 4, groupheader.Height), GraphicsUnit.Pixel);
        }


        /// <summary>
        /// Centres source inside target. Scaling happens only when source is larger in either
        /// dimension; it then uses the smaller of the two ratios so the aspect is kept, and the new
        /// size is truncated to whole pixels. For example, target 100×50 and source 200×200 give
        /// ratio min(0.5, 0.25) = 0.25, a 50×50 result, x offset 25 and y offset 0.
        /// </summary>
        public static Rectangle ShrinkRectangleToFit(Rectangle target, Rectangle source)
        {
            // preserve the incomning source for rotate flip when its correctly applying the 
            // rotate flip to the target
            var inSource = source;

            target = ImagingHelper.NormalizeRectangle(target);

            // keep the src normalized, so we can flip the target rect reliably
            source = ImagingHelper.NormalizeRectangle(source);

            var destRect = new Rectangle(target.Left + (target.Width - source.Width) / 2,
            target.Top + (target.Height - source.Height) / 2,
            source.Width, source.Height);

            if (source.Width > target.Width || source.Height > target.Height)
            {
                SizeF size = new SizeF(source.Width, source.Height);
                float ratio = Math.Min(target.Width / size.Width, target.Height / size.Height);

                size.Width *= ratio;
                size.Height *= ratio;
                int destWidth = (int)size.Width;
                int destHeight = (int)size.Height;
                destRect = new Rectangle(target.Left + (target.Width - destWidth) / 2,
                                 target.Top + (target.Height - destHeight) / 2,
                                 destWidth, destHeight);
            }

            // The flip checks read inSource because source was overwritten by its normalized form.
            // The sign of the caller's original width and height decides which mirroring is
            // applied to the result.
            if (inSource.Width < 0)
            {
                destRect = ImagingHelper.RotateFlipRectangle(destRect, RotateFlipType.RotateNoneFlipX);
            }

            // rotatefilp on this is always based on the original flipped coordinates
            if (inSource.Height < 0)
            {
                destRect = ImagingHelper.RotateFlipRectangle(destRect, RotateFlipType.Rotate180FlipX);
            }

            return destRect;


        }



        /// <summary>
        /// Same centring and shrink-only scaling as the Rectangle overload, but kept in floating
        /// point with no truncation. A zero dimension is excluded from the ratio so it never
        /// divides by zero.
        /// </summary>
        public static RectangleF ShrinkRectangleToFit(RectangleF bounds, RectangleF r)
        {
            var inSource = r;

            bounds = ImagingHelper.NormalizeRectangle(bounds);

            r = ImagingHelper.NormalizeRectangle(r);


            var targetRect = new RectangleF(bounds.Left + (bounds.Width - r.Width) / 2,
                                              bounds.Top + (bounds.Height - r.Height) / 2,
                                              r.Width, r.Height);

            if (r.Width > bounds.Width || r.Height > bounds.Height)
            {
                float ratio;

                // A 0×0 rectangle can only reach here if bounds has negative extent after
                // normalization; the ratio stays 1 so the size is unchanged.
                if (r.Width == 0.0f && r.Height == 0.0f)
                {
                    ratio = 1f;
                }
                else if (r.Width == 0.0f)
                {
                    // With zero width, only the height constrains the ratio. For example, bounds
                    // 10×10 and r 0×20 give ratio 0.5, a 0×10 result, centred at x = 5.
                    ratio = bounds.Height / r.Height;
                }
                else if (r.Height == 0.0f)
                {
                    ratio = bounds.Width / r.Width;
                }
                else
                {
                    ratio = Math.Min(bounds.Width / r.Width, bounds.Height / r.Height);
                }

                r.Width = r.Width * ratio;
                r.Height = r.Height * ratio;
                var destWidth = r.Width;
                var destHeight = r.Height;
                targetRect = new RectangleF(bounds.Left + (bounds.Width - destWidth) / 2,
                                 bounds.Top + (bounds.Height - destHeight) / 2,
                                 destWidth, destHeight);
            }

            if (inSource.Width < 0)
            {
                targetRect = ImagingHelper.RotateFlipRectangle(targetRect, RotateFlipType.RotateNoneFlipX);
            }

            if (inSource.Height < 0)
            {
                targetRect = ImagingHelper.RotateFlipRectangle(targetRect, RotateFlipType.Rotate180FlipX);
            }

            return targetRect;
        }

        /// <summary>
        /// Unlike the shrink variants, this scales in both directions whenever the size differs, so
        /// r ends up touching bounds in at least one dimension. For example, bounds 100×100 and r
        /// 10×20 give ratio min(10, 5) = 5, a 50×100 result at x offset 25.
        /// </summary>
        public static RectangleF GrowRectangleToFit(this RectangleF bounds, RectangleF r)
        {
            var inSource = r;

            bounds = ImagingHelper.NormalizeRectangle(bounds);

            r = ImagingHelper.NormalizeRectangle(r);

            var targetRect = new RectangleF(bounds.Left + (bounds.Width - r.Width) / 2,
                                  bounds.Top + (bounds.Height - r.Height) / 2,
                                  r.Width, r.Height);

            if (r.Width != bounds.Width || r.Height != bounds.Height)
            {
                SizeF size = new SizeF(r.Width, r.Height);
                float ratio = Math.Min(bounds.Width / size.Width, bounds.Height / size.Height);

                size.Width *= ratio;
                size.Height *= ratio;
                var destWidth = size.Width;
                var destHeight = size.Height;
                targetRect = new RectangleF(bounds.Left + (bounds.Width - destWidth) / 2,
                                 bounds.Top + (bounds.Height - destHeight) / 2,
                                 destWidth, destHeight);
            }

            if (inSource.Width < 0)
            {
                targetRect = ImagingHelper.RotateFlipRectangle(targetRect, RotateFlipType.RotateNoneFlipX);
            }

            if (inSource.Height < 0)
            {
                targetRect = ImagingHelper.RotateFlipRectangle(targetRect, RotateFlipType.Rotate180FlipX);
            }

            return targetRect;
        }

        /// <summary>
        /// When an image is given, any non-negative width or height below 1 is raised to 1, so a
        /// drastically shrunk image still covers at least one unit. Negative (mirrored) extents are
        /// left as they are.
        /// </summary>
        public static RectangleF ShrinkImageToFit(this RectangleF destRect, RectangleF srcRect, Image image)
        {
            var ret = ShrinkRectangleToFit(destRect, srcRect);

            if (image != null)
            {
                if (ret.Width >= 0 && ret.Width < 1)
                {
                    ret.Width = 1.0f;
                }
                if (ret.Height >= 0 && ret.Height < 1)
                {
                    ret.Height = 1.0f;
                }
            }

            return ret;
        }

        public static RectangleF ShrinkImageToFit(this RectangleF destRect, Image image)
        {
            GraphicsUnit unit = GraphicsUnit.Pixel;
            // The source rectangle is the image's own bounds measured in pixels.
            var inSource = image.GetBounds(ref unit);

            var ret = ShrinkImageToFit(destRect, inSource, image);
            return ret;
        }

        public static Rectangle ShrinkImageToFit(this Rectangle destRect, Image image)
        {
            GraphicsUnit unit = GraphicsUnit.Pixel;
            // Rounds the image bounds to whole pixels before the call below, which converts back
            // to RectangleF and rounds the result again.
            Rectangle inSource = Rectangle.Round(image.GetBounds(ref unit));

            var ret = ShrinkImageToFit(destRect, inSource, image);
            return ret;
        }

        /// <summary>
        /// Passes a null image, so the one-unit minimum is not applied.
        /// </summary>
        public static Rectangle ShrinkImageToFit(this Rectangle destRect, Rectangle srcRect)
        {
            return ShrinkImageToFit(destRect, srcRect, null);
        }

        /// <summary>
        /// All integer overloads end here: they widen to RectangleF, fit with the float logic, then
        /// round the result with Rectangle.Round.
        /// </summary>
        public static Rectangle ShrinkImageToFit(this Rectangle destRect, Rectangle srcRect, Image image)
        {
            var ret = ShrinkImageToFit((RectangleF)destRect, (RectangleF)srcRect, image);
            return Rectangle.Round(ret);
        }

        /// <summary>
        /// Scales only by the width ratio, so the result is exactly as wide as destRect and keeps
        /// srcRect's aspect. It is centred vertically and may extend above and below destRect. Both
        /// sizes are truncated to integers. For example, destRect (0,0,100,40) and src 50×30 give
        /// ratio 2, height 60 and y = (40 − 60)/2 = −10.
        /// </summary>
        public static RectangleF GrowRectangleToFitWidth(RectangleF destRect, RectangleF srcRect)
        {
            SizeF size = new SizeF(destRect.Width, srcRect.Height);
            float ratio = destRect.Width / srcRect.Width;

            size.Height *= ratio;
            int destWidth = (int)size.Width;
            int destHeight = (int)size.Height;
            var newRect = new RectangleF(destRect.Left + (destRect.Width - destWidth) / 2,
                              destRect.Top + (destRect.Height - destHeight) / 2,
                              destWidth, destHeight);
            return newRect;
        }

        /// <summary>
        /// Linear interpolation of every channel including alpha, where percentage 0 gives color1
        /// and 1 gives color2. Convert.ToByte rounds to the nearest integer and throws
        /// OverflowException when a value leaves 0..255, which can happen for percentages outside
        /// 0..1. For example, 0 to 255 at 0.25 gives 63.75, which becomes 64.
        /// </summary>
        public static Color InterpolateColors(Color color1, Color color2, float percentage)
        {
            int r1 = color1.R;
            int g1 = color1.G;
            int b1 = color1.B;
            int a1 = color1.A;

            int r2 = color2.R;
            int g2 = color2.G;
            int b2 = color2.B;
            int a2 = color2.A;

            byte red = Convert.ToByte(r1 + (r2 - r1) * (percentage));
            byte gre = Convert.ToByte(g1 + (g2 - g1) * (percentage));
            byte blu = Convert.ToByte(b1 + (b2 - b1) * (percentage));
            byte alp = Convert.ToByte(a1 + (a2 - a1) * (percentage));
            return Color.FromArgb(alp, red, gre, blu);
        }

        /// <summary>
        /// Draws only when the item is checked or selected; any other state paints nothing. Each
        /// drawn state has a five-stop vertical fill gradient and a three-stop outline gradient.
        /// Some states also get an inner highlight ring inset by one pixel.
        /// </summary>
        public static void DrawLayerBackground(Graphics g, Rectangle r, DrawItemState state, 
            bool rounded = true)
        {
            bool isChecked = ((state & DrawItemState.Checked) > 0);
            bool isSelected = ((state & DrawItemState.Selected) > 0);
            // Counts as focused only when Focus is set and NoFocusRect is not.
            bool isFocused = (state & (DrawItemState.Focus | DrawItemState.NoFocusRect)) == DrawItemState.Focus;

            // The initial values are the palette for the one state no branch below handles:
            // selected, not checked and focused. That palette leaves the inner highlight empty, so
            // no inner ring is drawn.
            if (isChecked || isSelected)
            {

                Color aInner = Color.FromArgb(194, 138, 48);
                Color bInner = Color.FromArgb(194, 150, 61);
                Color cInner = Color.FromArgb(194, 165, 77);

                Color aExBlank = Color.Empty;
                Color bExBlank = Color.Empty;
                Color cExBlank = Color.Empty;

                Color aBlank = Color.Empty;
                Color bBlank = Color.Empty;
                Color cBlank = Color.Empty;

                Color a = Color.FromArgb(255, 229, 117);
                Color b = Color.FromArgb(255, 220, 111);
                Color c = Color.FromArgb(255, 216, 107);
                Color d = Color.FromArgb(255, 228, 117);
                Color e = Color.FromArgb(255, 246, 129);

                // Branch order matters: checked and selected together must be tested before
                // checked alone.
                if (isChecked && isSelected)
                {
                    aInner = Color.FromArgb(194, 138, 48);
                    bInner = Color.FromArgb(194, 151, 62);
                    cInner = Color.FromArgb(194, 165, 77);

                    aExBlank = Color.FromArgb(255, 247, 206);
                    bExBlank = Color.FromArgb(255, 238, 170);
                    cExBlank = Color.FromArgb(255, 253, 221);


                    a = Color.FromArgb(255, 239, 163);
                    b = Color.FromArgb(255, 230, 125);
                    c = Color.FromArgb(255, 224, 99);
                    d = Color.FromArgb(255, 236, 142);
                    e = Color.FromArgb(255, 251, 206);
                }
                else if (isChecked)
                {
                    aInner = Color.FromArgb(142, 145, 150);
                    bInner = Color.FromArgb(142, 145, 150);
                    cInner = Color.FromArgb(142, 145, 150);

                    aExBlank = Color.FromArgb(246, 247, 247);
                    bExBlank = Color.FromArgb(244, 245, 246);
                    cExBlank = Color.FromArgb(241, 241, 242);

                    a = Color.FromArgb(238, 239, 240); 
                    b = Color.FromArgb(236, 237, 238);
                    c = Color.FromArgb(232, 234, 235);
                    d = Color.FromArgb(228, 229, 232);
                    e = Color.FromArgb(229, 230, 232);
                }
                else if (!isFocused)
                {
                    aInner = Color.FromArgb(243, 204, 90);
                    bInner = Color.FromArgb(245, 210, 85);
                    cInner = Color.FromArgb(249, 218, 77);

                    aExBlank = Color.FromArgb(255, 251, 234);
                    bExBlank = Color.FromArgb(255, 247, 217);
                    cExBlank = Color.FromArgb(255, 255, 251);

                    a = Color.FromArgb(255, 242, 190);
                    b = Color.FromArgb(255, 234, 154);
                    c = Color.FromArgb(255, 229, 136);
                    d = Color.FromArgb(255, 245, 197);
                    e = Color.FromArgb(255, 253, 241);
                }

                // The fill and the outline share one path; rounded corners use GetRoundedPath's
                // default radius of 5.
                using (GraphicsPath gp = rounded ? GetRoundedPath(r) : GetRectangularPath(r))
                {

                    // Antialiasing is set on the caller's Graphics and is not restored afterwards.
                    g.SmoothingMode = SmoothingMode.AntiAlias;

                    // FILL
                    using (LinearGradientBrush brGradient = new LinearGradientBrush(r, a, e, LinearGradientMode.Vertical))
                    {
                        // blends 
                        ColorBlend blendsBg = new ColorBlend(5);
                        blendsBg.Colors[0] = a;
                        blendsBg.Positions[0] = 0.0f;
                        blendsBg.Colors[1] = b;
                        blendsBg.Positions[1] = 0.25f;
                        blendsBg.Colors[2] = c;
                        blendsBg.Positions[2] = 0.5f;
                        blendsBg.Colors[3] = d;
                        blendsBg.Positions[3] = 0.75f;
                        blendsBg.Colors[4] = e;
                        blendsBg.Positions[4] = 1.0f;

                        brGradient.InterpolationColors = blendsBg;
                        g.FillPath(brGradient, gp);
                    }

                    using (LinearGradientBrush brGradient = new LinearGradientBrush(r, aInner, cInner, LinearGradientMode.Vertical))
                    {
                        // blends 
                        ColorBlend blendsBg = new ColorBlend(3);
                        blendsBg.Colors[0] = aInner;
                        blendsBg.Positions[0] = 0.0f;
                        blendsBg.Colors[1] = bInner;
                        blendsBg.Positions[1] = 0.5f;
                        blendsBg.Colors[2] = cInner;
                        blendsBg.Positions[2] = 1.0f;

                        brGradient.InterpolationColors = blendsBg;
                        using (Pen pen = new Pen(brGradient))
                        {
                            g.DrawPath(pen, gp);
                        }
                    }
                }


                // An empty first highlight colour is the signal that this state has no inner ring.
                if (!aExBlank.IsEmpty)
                {
                    // r is a local copy of the struct, so shrinking it by one pixel on every side
                    // only moves the inner ring inside the outer outline.
                    r.Inflate(-1, -1);
                    using (GraphicsPath gp = rounded ? GetRoundedPath(r) : GetRectangularPath(r))
                    {

                        g.SmoothingMode = SmoothingMode.AntiAlias;

                        // INNER 
                        using (LinearGradientBrush brGradient = new LinearGradientBrush(r, aExBlank, cExBlank, LinearGradientMode.Vertical))
                        {
                            // blends 
                            ColorBlend blendsBg = new ColorBlend(3);
                            blendsBg.Colors[0] = aExBlank;
                            blendsBg.Positions[0] = 0.0f;
                            blendsBg.Colors[1] = bExBlank;
                            blendsBg.Positions[1] = 0.5f;
                            blendsBg.Colors[2] = cExBlank;
                            blendsBg.Positions[2] = 1.0f;

                            brGradient.InterpolationColors = blendsBg;
                            using (Pen pen = new Pen(brGradient))
                            {
                                g.DrawPath(pen, gp);
                            }
                        }




                    }


                }


            }


        }

        /// <summary>
        /// A default ColorMatrix is the identity. Setting element [3,3] multiplies every pixel's
        /// alpha by opacity, so 0.5 halves it and 1 leaves the image unchanged. The whole image is
        /// drawn as the source rectangle, measured in graphicsUnit.
        /// </summary>
        public static void DrawImageWithOpacity(Graphics graphics, Image image, Rectangle destRectangle, float opacity,
            GraphicsUnit graphicsUnit = GraphicsUnit.Pixel)
        {
            var cm = new System.Drawing.Imaging.ColorMatrix();
            cm.Matrix33 = opacity;

            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(cm, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
                graphics.DrawImage(image, destRectangle, 0, 0, image.Width, image.Height, graphicsUnit, attributes);
            }
        }


        // refer to https://stackoverflow.com/a/7696270
        private static Point LocationOnForm(Control control)
        {
            var offset = new Point(0, 0);

            while (control.Parent != null) // until we hit the Form
            {
                if (control.Parent is Form)
                {
                    // add the location of the top-level control; can traverse up no further
                    offset.Offset(control.Location);
                    break;
                }

                // add the relative location of this control
                offset.Offset(control.Location);

                // get the parent
                control = control.Parent;
            }

            return offset;
        }

    }
}
