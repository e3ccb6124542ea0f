/*
 * Builds GDI+ pen settings and arrowhead caps from a line style, and produces raster effects: a
 * two-band shine fill, a reflection fade, soft edges, glows and recolor matrices. SetPen is the
 * entry point for lines; it sets cap, join, dash cap and compound array, sizes each arrowhead and
 * builds custom caps through GetCustomCapPath and GetOpenArrowCap. Soft edges run SoftEdgeImage,
 * then SoftEdgeMeta, then GetBlurBitmap to build a mask shape, a box filter, and BlurBitmap to
 * multiply the image alpha by the mask alpha. GlowPath draws a path into a metafile, GlowMeta pads
 * and filters it, and GlowPath then centres the result on the path. GetColorMatrix returns fixed
 * matrices, or builds a tint and joins it to a grayscale matrix through Multiply.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Zaldaren.Drawing;
using Zaldaren.Drawing.IntelPrimitives;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Utility;

namespace Zaldaren.Design
{
    /// <summary>
    /// Has no fields; every member is static and works only on its arguments, and several of them
    /// change the bitmap or pen they are given.
    /// </summary>
    public static class AppearancePainter
    {
        /// <summary>
        /// Returns a cap shape centred on the origin for OpenArrow, StealthArrow, DiamondArrow and
        /// OvalArrow, and null for any other type, including Arrow, which CreateLineCap builds
        /// separately. Example: a DiamondArrow with w = h = 9 becomes w = h = 3, which gives the
        /// points (0,-4.5), (4.5,0), (0,4.5) and (-4.5,0).
        /// </summary>
        private static GraphicsPath GetCustomCapPath(ArrowType arrowType, float w, float h, float penWidth)
        {
            float yOffset = 0;

            // Both integers are taken before w and h are divided by 3, so they follow the full cap
            // size and are truncated. Example: w = h = 3.75 gives iH = 3 and iW = (int)3.0 = 3.
            int iH = ((int)w);
            int iW = ((int)(h / 1.25f));

            // From here on, the coefficients below are in thirds of the requested size. Example:
            // an OvalArrow with w = h = 6 gets w = h = 2, so the ellipse spans -3 to 3, the full
            // requested size.
            w /= 3;
            h /= 3;

            GraphicsPath path = null;

            switch ((ArrowType)arrowType)
            {
                case ArrowType.OpenArrow:
                    path = new GraphicsPath();

                    // Only OpenArrow picks a vertical shift from this table; StealthArrow keeps
                    // yOffset at 0. Example: iW = 3 and iH = 2 give -1.5.
                    switch (iW)
                    {
                        case 2:
                            yOffset = (iH == 2) ? -1 : (FloatingPointHelper.Equal(iH, 3.0f)) ? -0.5f : -0.5f;
                            break;
                        case 3:
                            yOffset = (iH == 2) ? -1.5f : (FloatingPointHelper.Equal(iH, 3.0f)) ? -1f : -0.75f;
                            break;
                        default:
                            yOffset = (iH == 2) ? -2 : (FloatingPointHelper.Equal(iH, 3.0f)) ? -1.50f : -1f;
                            break;
                    }

                    // On wider pens the shape shrinks by the factor (1 - 1/penWidth). Example:
                    // penWidth 2 halves w and h, and penWidth 4 keeps 0.75 of them.
                    if (penWidth > 1)
                    {
                        w -= (w * (1f / penWidth));
                        h -= (h * (1f / penWidth));
                    }

                    // The three points form an open polyline with no closing edge; GetOpenArrowCap
                    // strokes it instead of filling it.
                    path.AddLines(new PointF[] {
						new PointF(-3.5f * w, -5.5f * h + yOffset),
						new PointF(0, 0 + yOffset),
						new PointF(3.5f * w, -5.5f * h + yOffset),
					});
                    break;
                case ArrowType.StealthArrow:
                    path = new GraphicsPath();
                    path.AddLines(new PointF[] {
						new PointF(0, 0 + yOffset),
						new PointF(-1.50f * w, -3f * h + yOffset),
						new PointF(0, -2f * h + yOffset),
						new PointF(1.50f * w, -3f * h + yOffset),
					});
                    // Closing the four-point notched outline makes it a closed figure that can
                    // serve as a fill path.
                    path.CloseAllFigures();
                    break;
                case ArrowType.DiamondArrow:
                    path = new GraphicsPath();
                    path.AddLines(new PointF[] {
						new PointF(0, -1.5f * h),
						new PointF(1.5f * w, 0),
						new PointF(0, 1.5f * h),
						new PointF(-1.5f * w, 0),
					});
                    break;
                case ArrowType.OvalArrow:
                    path = new GraphicsPath();
                    path.AddEllipse(-1.5f * w, -1.5f * h, w * 3, h * 3);
                    break;
            }
            if (path != null)
            {
                // Winding fill mode fills areas where parts of the shape overlap, where the
                // alternate rule would leave gaps.
                path.FillMode = FillMode.Winding;
            }
            return path;
        }

        /// <summary>
        /// Changes the given pen in place. SetLineProps must run first, because SetLineCap
        /// overwrites StartCap and EndCap; the custom arrow caps set afterwards would be replaced
        /// if the order were reversed.
        /// </summary>
        internal static void SetPen(Pen pen, PenAlignment penAlignment, ILineStyle lineStyle, IAppearanceCallback callBack)
        {
            // Scales the size from ArrowSizeAttribute by 1.25 for pens 1 pixel wide or thinner, by
            // 1.0 otherwise, and by ArrowHeadScale in both cases. Example: a 3 x 3 size, pen width
            // 1 and head scale 1 give 3.75 x 3.75.
            SizeF CalculateCapSize(ArrowSize arrowSize, float penWidth)
            {
                float wScale = 1.25f;
                float hScale = 1.25f;

                if (penWidth > 1)
                {
                    wScale = 1.0f;
                    hScale = 1.0f;
                }

                var customSize = ArrowSizeAttribute.GetArrowSize(arrowSize);

                var width = (float)customSize.Width * wScale * lineStyle.ArrowHeadScale;
                var height = (float)customSize.Height * hScale * lineStyle.ArrowHeadScale;
                return new SizeF(width, height);
            }

            void SetLineProps()
            {
                // Pens up to 1 pixel wide, or a requested Outset, get Outset. Every other pen,
                // whatever alignment was requested, is centred.
                pen.Alignment = ((pen.Width <= 1 || penAlignment == PenAlignment.Outset)) ? PenAlignment.Outset : PenAlignment.Center;

                CapType linestylecaptype = lineStyle.LineCapType;

                // The callback, when given, can replace the style's cap type before it is mapped;
                // a null callback keeps the style's value.
                if (callBack != null)
                {
                    linestylecaptype = callBack.GetCapType(linestylecaptype);
                }

                // Any cap type other than Flat or Square ends up as Round.
                LineCap cap = linestylecaptype == CapType.Flat ? LineCap.Flat : linestylecaptype == CapType.Square ? LineCap.Square : LineCap.Round;
                // Only the SquareDot dash type gets round dash caps; all other dash types use flat
                // ones.
                pen.SetLineCap(cap, cap, lineStyle.LineDashType == DashType.SquareDot ? DashCap.Round : DashCap.Flat);

                // Miter maps to MiterClipped, Bevel to Bevel, and any other join type to Round.
                pen.LineJoin = lineStyle.LineJoinType == JoinType.Bevel ? LineJoin.Bevel : (lineStyle.LineJoinType == JoinType.Miter) ? LineJoin.MiterClipped : LineJoin.Round;

                float[] compoundTypeArray = CompoundTypeAttribute.GetCompoundTypePattern(lineStyle.LineCompoundType);
                // A null or empty pattern leaves the pen's CompoundArray as it was, so the pen's
                // earlier setting is kept.
                if (compoundTypeArray != null && compoundTypeArray.Length > 0)
                    pen.CompoundArray = (compoundTypeArray);

                // The miter limit is reset to 2 on every call, whatever join was chosen.
                pen.MiterLimit = 2;
            }

            // Custom caps are drawn scaled by the pen width. For a pen of exactly 1 pixel (within
            // float.Epsilon) this doubles the cap's WidthScale, so the head is drawn twice as
            // large.
            void FixEndCapOnOnePixelPen(CustomLineCap cap)
            {
                if (Math.Abs(pen.Width - 1) < float.Epsilon)
                {
                    cap.WidthScale *= 2f;
                }
            }

            CustomLineCap CreateLineCap(SizeF arrowSize, ArrowType arrowType)
            {
                CustomLineCap cap;
                // The built-in adjustable arrow is created filled, using the computed width and
                // height directly.
                if (arrowType == ArrowType.Arrow)
                {
                    cap = new AdjustableArrowCap(arrowSize.Width, arrowSize.Height, true);
                    FixEndCapOnOnePixelPen(cap);
                }
                else
                {
                    var path = GetCustomCapPath(arrowType, arrowSize.Width, arrowSize.Height, pen.Width);
                    // An OpenArrow path becomes a stroke path through GetOpenArrowCap and skips
                    // the 1-pixel doubling; other shapes become fill paths.
                    cap = arrowType == ArrowType.OpenArrow ? GetOpenArrowCap(path, arrowSize.Width) : new CustomLineCap(path, null);
                    if (arrowType != ArrowType.OpenArrow)
                    {
                        FixEndCapOnOnePixelPen(cap);
                    }
                    if (arrowType == ArrowType.StealthArrow)
                    {
                        // BaseInset pulls the line end back into the cap by half the cap height.
                        // Example: height 6 gives an inset of 3.
                        cap.BaseInset = arrowSize.Height / 2f;
                    }
                }
                return cap;
            }

            SetLineProps();

            // Both sizes are computed even when one or both ends have no arrow.
            var firstSize = CalculateCapSize(lineStyle.ArrowBeginSize, pen.Width);
            var lastSize = CalculateCapSize(lineStyle.ArrowEndSize, pen.Width);

            // An end whose type is None keeps the plain cap that SetLineProps gave it.
            if (lineStyle.ArrowBeginType != ArrowType.None)
            {
                pen.StartCap = LineCap.Custom;
                pen.CustomStartCap = CreateLineCap(firstSize, lineStyle.ArrowBeginType);
            }
            if (lineStyle.ArrowEndType != ArrowType.None)
            {
                pen.EndCap = LineCap.Custom;
                pen.CustomEndCap = CreateLineCap(lastSize, lineStyle.ArrowEndType);
            }
        }

        /// <summary>
        /// Builds a cap that only strokes the path, with no fill path, and with round stroke caps
        /// on both ends of the polyline. The width is the cap width before GetCustomCapPath divided
        /// it by 3.
        /// </summary>
        private static CustomLineCap GetOpenArrowCap(GraphicsPath forPath, float width)
        {
            var cap = new CustomLineCap(null, forPath);
            cap.SetStrokeCaps(LineCap.Round, LineCap.Round);

            // The base inset is 2 for width 2, 3 for widths 3 and 5, and 1 otherwise.
            cap.BaseInset = (float)(FloatingPointHelper.Equal(width, 2.0f) ? 2 : 1);

            if (FloatingPointHelper.Equal(width, 3.0f) || FloatingPointHelper.Equal(width, 5.0f))
                cap.BaseInset = 3;
            return cap;
        }

        /// <summary>
        /// Fills the path with a vertical gradient. The blendColor mixed with white runs from the
        /// top down to mid, changes sharply to the blendColor mixed with black at mid, and fades
        /// back to the light colour at the bottom.
        /// </summary>
        public static void PaintShine(Graphics g, GraphicsPath path, RectangleF bounds, Color blendColor, float alpha)
        {
            RectangleF rc = path.GetBounds();

            Color clr1 = DrawingHelper.BlendColor(Color.White, blendColor);
            Color clr2 = DrawingHelper.BlendColor(Color.Black, blendColor);

            // alpha is scaled to 0..255, so values outside 0..1 make Color.FromArgb throw.
            // Example: 0.5 gives 127.
            clr1 = Color.FromArgb((int)(255 * alpha), clr1);
            clr2 = Color.FromArgb((int)(255 * alpha), clr2);

            Point midPoint = new Point(0, 0);

            RectangleF rect = rc;
            rect.Inflate(midPoint.X, midPoint.Y);

            // mid is the fraction of the path's height at which the vertical centre of bounds
            // lies. Example: a path with top 0 and height 100, and bounds with top 20 and height
            // 40, give a centre of 40 and mid = 0.4.
            float mid = ((bounds.Top + bounds.Height / 2f) - rc.Top) / (float)rc.Height;

            // Clamping keeps the blend positions within 0..1 when bounds' centre lies above or
            // below the path.
            if (mid < 0)
                mid = 0;
            else if (mid > 1)
                mid = 1;

            using (LinearGradientBrush brush = new LinearGradientBrush(rect, clr1, clr2, LinearGradientMode.Vertical))
            {
                // Two stops at the same mid position make a hard edge instead of a smooth fade
                // between the two bands.
                ColorBlend blend = new ColorBlend(4);
                blend.Positions[0] = 0;
                blend.Colors[0] = clr1;
                blend.Positions[1] = mid;
                blend.Colors[1] = clr1;
                blend.Positions[2] = mid;
                blend.Colors[2] = clr2;
                blend.Positions[3] = 1f;
                blend.Colors[3] = clr1;
                brush.InterpolationColors = blend;

                g.FillPath(brush, path);
            }
        }

        /// <summary>
        /// Uses a gradient angle of 0, so the fade runs from top to bottom of the flipped bitmap.
        /// </summary>
        public static void ReflectImage(Bitmap bitmap, ReflectionSpreadType spreadType)
        {
            ReflectImage(bitmap, spreadType, 0, new RectangleF(0, 0, bitmap.Width, bitmap.Height));
        }

        /// <summary>
        /// Flips the given bitmap vertically in place, then multiplies each pixel's alpha by the
        /// alpha of a gradient mask of the same size. Pixels are read as 32-bit values with alpha
        /// in the top byte, so the bitmap needs a 32-bit ARGB layout.
        /// </summary>
        public static unsafe void ReflectImage(Bitmap bitmap, ReflectionSpreadType spreadType, float angle, RectangleF imageBounds)
        {
            Bitmap img = (Bitmap)bitmap;
            // The flip changes the caller's bitmap, not a copy.
            img.RotateFlip(RotateFlipType.RotateNoneFlipY);

            using(Bitmap newBmp = new Bitmap(img.Width, img.Height, img.PixelFormat))
            {
                Rectangle rect = new Rectangle(new Point(0, 0), img.Size);
                using (Graphics newBmpGraphics = Graphics.FromImage(newBmp))
                {
                    newBmpGraphics.Clear(Color.Transparent);

                    Rectangle brushRect = rect;
                    Color transparent = Color.Transparent;
                    Color mask = Color.FromArgb(128, 0, 0, 0);
                    // Adding 90 turns an angle of 0 into a vertical top-to-bottom gradient. The
                    // two colours passed here are replaced by the blend on the next line.
                    using (LinearGradientBrush gbrush = new LinearGradientBrush(brushRect, mask, transparent, angle + 90))
                    {
                        gbrush.InterpolationColors = GetReflectionColorBlend(spreadType);
                        newBmpGraphics.FillRectangle(gbrush, brushRect);
                    }
                }

                // The source is locked for writing because its alpha is rewritten; the mask
                // bitmap, named dest, is only read.
                BitmapData bSrc = img.LockBits(rect, ImageLockMode.ReadWrite, img.PixelFormat);
                BitmapData bDest = newBmp.LockBits(rect, ImageLockMode.ReadOnly, newBmp.PixelFormat);
                try
                {
                    uint* src = (uint*)bSrc.Scan0;
                    uint* dest = (uint*)bDest.Scan0;
                    int h = img.Height;
                    int w = img.Width;
                    for (int y = 0; y < h; y++)
                    {
                        for (int x = 0; x < w; x++)
                        {
                            // Alpha is multiplied and scaled back to 0..255, and the RGB bits are
                            // kept. Example: source 200 and mask 64 give (int)(200 * 64 / 255f) =
                            // 50.
                            int colSrc = (int)(src[x] >> 24);
                            int colDest = (int)(dest[x] >> 24);
                            colDest = (int)(colSrc * colDest / 255f);
                            src[x] = (uint)((colDest << 24) | (src[x] & 0x00FFFFFF));
                        }
                        // Rows advance by Stride bytes rather than by width, which skips any
                        // padding at the end of each row.
                        src = (uint*)((byte*)src + bSrc.Stride);
                        dest = (uint*)((byte*)dest + bDest.Stride);
                    }
                }
                finally
                {
                    // Unlocking in finally leaves both bitmaps usable even if the pixel loop
                    // throws.
                    newBmp.UnlockBits(bDest);
                    img.UnlockBits(bSrc);
                }
            }
        }

        /// <summary>
        /// Values are in hundred-thousandths: begin and end are opacities, and alpha is the blend
        /// position of the middle stop. Example: Tight gives alpha round(255 * 0.52) = 133 at 0,
        /// round(0.765) = 1 at 0.35, and transparent at 1. Spread types without a case throw
        /// NotImplementedException.
        /// </summary>
        public static ColorBlend GetReflectionColorBlend(ReflectionSpreadType spreadType)
        {
            int alpha = 35000;
            int begin = 52000;
            int end = 300;

            switch (spreadType)
            {
                case ReflectionSpreadType.Tight:
                    begin = 52000;
                    end = 300;
                    alpha = 35000;
                    break;
                case ReflectionSpreadType.Half:
                    begin = 50000;
                    end = 300;
                    alpha = 55000;
                    break;
                case ReflectionSpreadType.Full:
                    begin = 50000;
                    end = 300;
                    alpha = 90000;
                    break;
                default:
                    throw new NotImplementedException();
            }

            ColorBlend blend = new ColorBlend(3);
            blend.Colors[0] = Color.FromArgb((int)Math.Round((255f * ((float)(begin / 100000f)))), 0, 0, 0);
            blend.Positions[0] = 0f;
            blend.Colors[1] = Color.FromArgb((int)Math.Round((255f * ((float)(end / 100000f)))), 0, 0, 0);
            blend.Positions[1] = ((float)(alpha / 100000f));
            blend.Colors[2] = Color.Transparent;
            blend.Positions[2] = 1f;
            return blend;
        }

        /// <summary>
        /// The copy holds the pixels, because img is cleared before the soft-edged result is drawn
        /// back into it through a metafile. micro is true, and the display size equals the image
        /// size, so the scale is 1.
        /// </summary>
        public static void SoftEdgeImage(Bitmap img, SoftEdgeType type, float spread)
        {
            using (Bitmap copy = new Bitmap(img))
            {
                using (Graphics g = Graphics.FromImage(img))
                {
                    g.Clear(Color.Transparent);
                    using (EnhMetafile meta = SoftEdgeMeta(copy, new RectangleF(0, 0, copy.Width, copy.Height), type, spread, new SizeF(copy.Width, copy.Height), null, true))
                    {
                        var metafile = meta.Metafile;
                        var metaBounds = metafile.GetBounds();
                        g.DrawImageUnmanaged(metafile, new RectangleF(0, 0, img.Width, img.Height), metaBounds, null);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an EnhMetafile that the caller must dispose; on any exception it is disposed
        /// here and the exception is rethrown. The mask is built, box-filtered with its radius, and
        /// used to multiply the alpha of the bounds region of the image, and the result is drawn
        /// into the metafile at bounds.
        /// </summary>
        public static EnhMetafile SoftEdgeMeta(
            Image image, RectangleF bounds, SoftEdgeType type, float spread, SizeF displaySize, GraphicsPath path,
            bool micro = false)
        {
            var meta = new EnhMetafile();

            try
            {
                var metafile = meta.Metafile;

                // Negative display sizes are made positive so the scale in GetBlurBitmap stays
                // positive.
                displaySize.Width = Math.Abs(displaySize.Width);
                displaySize.Height = Math.Abs(displaySize.Height);

                RectangleF innerBounds = bounds;
                // innerBounds has the same size as bounds but sits at the origin, so it addresses
                // the local bitmaps while bounds addresses the image and the metafile.
                innerBounds.Offset(-bounds.Left, -bounds.Top);
                using (Graphics mG = Graphics.FromImage(metafile))
                {
                    // The mask and bmp are both (int)bounds.Width by (int)bounds.Height, which
                    // BlurBitmap relies on, since it locks the source with the mask's size.
                    Bitmap oBmp = GetBlurBitmap(bounds, spread, displaySize, path, micro, out int oDisplace);

                    try
                    {
                        Zaldaren.Drawing.IntelPrimitives.Imaging.FilterBox(oBmp, oDisplace, null);
                        using (var bmp = new Bitmap((int)bounds.Width, (int)bounds.Height, PixelFormat.Format32bppArgb))
                        {
                            using (Graphics g1 = Graphics.FromImage(bmp))
                            {
                                g1.DrawImage(image, innerBounds, bounds, GraphicsUnit.Pixel);
                            }
                            BlurBitmap(bmp, oBmp);
                            mG.DrawImage(bmp, bounds, innerBounds, GraphicsUnit.Pixel);
                        }
                    }
                    finally
                    {
                        oBmp?.Dispose();
                    }
                }

                return meta;
            }
            catch
            {
                meta.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Builds an opaque red mask of the shape, then strokes its outline in blue and makes blue
        /// transparent, so the stroked band becomes clear. scale averages bounds over display size
        /// on both axes. Example: bounds 200 x 100 and display 100 x 50 give scale 2. The caller
        /// owns the returned bitmap.
        /// </summary>
        public static Bitmap GetBlurBitmap(RectangleF bounds, float spread, SizeF displaySize, GraphicsPath path, bool micro, out int spreadToUse)
        {
            Bitmap retVal = new Bitmap((int)bounds.Width, (int)bounds.Height, PixelFormat.Format32bppArgb);

            try
            {
                float scale = (bounds.Width / Math.Abs(displaySize.Width) + bounds.Height / Math.Abs(displaySize.Height)) / 2f;
                spread *= scale;
                float penWidth = spread;
                spreadToUse = (int)(spread > 4 ? spread / 2 : spread);

                using (var g1 = Graphics.FromImage(retVal))
                {
                    RectangleF internalBorders = bounds;
                    internalBorders.Offset(-bounds.Left, -bounds.Top);

                    g1.FillRectangle(Brushes.Transparent, internalBorders);

                    bool hasCustomPath = path != null && path.PathData.Points.Length > 0;

                    using (GraphicsPath usedPath = hasCustomPath ? (GraphicsPath)path.Clone() : new GraphicsPath())
                    {
                        if (!hasCustomPath)
                        {
                            // Without a usable path, the mask shape is the whole bitmap rectangle.
                            usedPath.AddRectangle(Rectangle.Round(internalBorders));
                        }

                        // micro works on the scaled spread: below 4 it uses pen 7 and radius 5,
                        // from 4 to below 6 pen 6 and radius 7, and otherwise pen and radius equal
                        // the spread, with the radius truncated. Example: spread 3 at scale 1
                        // gives pen 7 and radius 5.
                        if (micro)
                        {
                            penWidth = spread;
                            spreadToUse = (int)spread;
                            if (spread > 0 && spread < 4)
                            {
                                spreadToUse = 5;
                                penWidth = 7;
                            }
                            else if (spread > 0 && spread < 6)
                            {
                                spreadToUse = 7;
                                penWidth = 6;
                            }
                        }
                        else
                        {
                            // Dividing by scale restores the requested spread to choose a band,
                            // and the chosen values are scaled afterwards. Example: spread 8 at
                            // scale 2 falls in the band below 11, giving pen 10 * 2 = 20 and
                            // radius 22.
                            spread /= scale;
                            if (spread < 2)
                            {
                                penWidth = 0;
                                spreadToUse = 1;
                            }
                            else if (spread < 5)
                            {
                                penWidth = 2;
                                spreadToUse = 5;
                            }
                            else if (spread < 11)
                            {
                                penWidth = 10;
                                spreadToUse = 11;
                            }
                            else if (spread < 15)
                            {
                                penWidth = 30;
                                spreadToUse = 20;
                            }
                            else if (spread < 50)
                            {
                                penWidth = 67;
                                spreadToUse = 33;
                            }
                            else
                            {
                                penWidth = 107;
                                spreadToUse = 53;
                            }

                            penWidth *= scale;
                            spreadToUse = (int)(spreadToUse * scale);
                        }

                        using (Pen createdUsedPen = new Pen(Color.Blue, penWidth))
                        {
                            // The fill comes before the outline so the blue stroke covers the red
                            // edge pixels and is then cleared.
                            g1.FillPath(Brushes.Red, usedPath);
                            g1.DrawPath(createdUsedPen, usedPath);
                        }

                        retVal.MakeTransparent(Color.Blue);
                    }
                }

                return retVal;
            }
            catch
            {
                // On failure the bitmap is disposed here; on success ownership passes to the
                // caller.
                retVal.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Multiplies each source pixel's alpha by the matching mask alpha, keeping RGB. Both
        /// bitmaps are locked over the mask's size, so the source must be at least that large, and
        /// both need 32-bit ARGB pixels. Example: mask 128 and source 255 give (int)(255 * 0.502) =
        /// 128.
        /// </summary>
        public static unsafe void BlurBitmap(Bitmap source, Bitmap blurBmp)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (blurBmp == null)
                throw new ArgumentNullException("blurBmp");

            Rectangle rect = new Rectangle(new Point(0, 0), blurBmp.Size);
            BitmapData bDest = blurBmp.LockBits(rect, ImageLockMode.ReadOnly, blurBmp.PixelFormat);
            BitmapData bSrc = source.LockBits(rect, ImageLockMode.ReadWrite, source.PixelFormat);
            try
            {
                uint* dest = (uint*)bDest.Scan0;
                uint* src = (uint*)bSrc.Scan0;
                int h = blurBmp.Height;
                int w = blurBmp.Width;
                for (int y = 0; y < h; y++)
                {
                    for (int x = 0; x < w; x++)
                    {
                        int color = (int)(dest[x] >> 24);
                        float s = color / 255f;
                        color = (int)(((src[x] >> 24) & 0xFF) * s);
                        src[x] = (uint)((color << 24) | (src[x] & 0x00FFFFFF));
                    }
                    dest = (uint*)((byte*)dest + bDest.Stride);
                    src = (uint*)((byte*)src + bSrc.Stride);
                }
            }
            finally
            {
                blurBmp.UnlockBits(bDest);
                source.UnlockBits(bSrc);
            }
        }

        /// <summary>
        /// Draws the metafile into a bitmap padded by spread on every side, then runs FilterBox
        /// with spread and color. The caller owns the result. Example: 11 x 6 bounds with spread 4
        /// give a 19 x 14 bitmap.
        /// </summary>
        public static Bitmap GlowMeta(Metafile sourceMeta, Color color, int spread, RectangleF? bounds = null, Size? destSize = null)
        {
            bounds = bounds ?? sourceMeta.GetBounds();
            var iBounds = Rectangle.Ceiling(bounds.Value);

            destSize = destSize ?? iBounds.Size;
            var size = destSize.Value;

            // Create a new bitmap with proper size for bluring.
            Bitmap tileBmp = new Bitmap(size.Width + spread * 2, size.Height + spread * 2, PixelFormat.Format32bppArgb);
            using (Graphics tileGraphics = Graphics.FromImage(tileBmp))
            {
                // The source rectangle is the ceiling of the bounds, so fractional bounds are
                // widened to whole pixels before scaling to the destination size.
                tileGraphics.DrawImageUnmanaged(sourceMeta,
                    new Rectangle(spread, spread, size.Width, size.Height),
                    iBounds,
                    null);
            }

            Zaldaren.Drawing.IntelPrimitives.Imaging.FilterBox(tileBmp, spread, color);

            return tileBmp;
        }

        /// <summary>
        /// The path is both filled and outlined in red so its edge pixels also reach the metafile
        /// that GlowMeta blurs.
        /// </summary>
        public static void GlowPath(Graphics g, GraphicsPath path, Color color, int spread)
        {
            // Paint the path onto a metafile.
            using (EnhMetafile hiddenMeta = new EnhMetafile())
            {
                Metafile meta = hiddenMeta.Metafile;
                using (Graphics metaGraphics = Graphics.FromImage(meta))
                {
                    metaGraphics.FillPath(Brushes.Red, path);
                    metaGraphics.DrawPath(Pens.Red, path);
                }

                using (Bitmap tileBmp = GlowMeta(meta, color, spread))
                {
                    Rectangle outterRect = Rectangle.Round(meta.GetBounds());

                    Point pathOrigin = outterRect.Location;

                    // x and y are half the padding, which equals spread when the tile keeps the
                    // metafile size. Example: width 11 and tile 19 give x = 4, so the tile is
                    // drawn 4 pixels left of the path origin. The metafile size is rounded here
                    // but ceiled in GlowMeta, so the offsets can be half pixels.
                    float x = (tileBmp.Width - outterRect.Width) / 2f;
                    float y = (tileBmp.Height - outterRect.Height) / 2f;
                    g.DrawImage(tileBmp,
                        new RectangleF(
                            pathOrigin.X - x,
                            pathOrigin.Y - y,
                            tileBmp.Width,
                            tileBmp.Height),
                        new RectangleF(
                            0, 0,
                            tileBmp.Width,
                            tileBmp.Height),
                        GraphicsUnit.Pixel);
                }
            }
        }

        /// <summary>
        /// Computes result[x,y] as the sum of matrix2[x,i] * matrix1[i,y], that is matrix2 times
        /// matrix1. GDI+ multiplies a colour row vector on the left, so the result applies matrix2
        /// first and matrix1 second.
        /// </summary>
        public static ColorMatrix Multiply(ColorMatrix matrix1, ColorMatrix matrix2)
        {
            // simple matrix multiply
            ColorMatrix matrix = new ColorMatrix();
            int size = 5; // color matrix is always 5x5

            float[] column = new float[size];

            for (int y = 0; y < size; y++)
            {
                // get the current column for matrix1
                for (int i = 0; i < size; i++)
                    column[i] = matrix1[i, y];

                // now get the value for each row of matrix2
                for (int x = 0; x < size; x++)
                {
                    float val = 0;

                    for (int i = 0; i < size; i++)
                        val += matrix2[x, i] * column[i];

                    matrix[x, y] = val;
                }
            }

            return matrix;
        }

        /// <summary>
        /// Gets the color matrix.
        /// </summary>
        /// <param name="recolor">The recolor.</param>
        /// <param name="color">The color.</param>
        /// <param name="recolorType">Type of the recolor.</param>
        /// <returns></returns>
        public static ColorMatrix GetColorMatrix(PictureRecolor recolor, Color color, PictureRecolorType recolorType)
        {
            // None returns null, so callers have to check before using the matrix. The grayscale
            // weights add up to 1.0, so white stays white.
            switch (recolor)
            {
                case PictureRecolor.None:
                    return null;
                case PictureRecolor.Grayscale:
                    return new ColorMatrix(new float[][]  
                        {
                            new float[] {0.3086f, 0.3086f, 0.3086f, 0, 0},
                            new float[] {0.6094f, 0.6094f, 0.6094f, 0, 0},
                            new float[] {.0820f, .0820f, .0820f, 0, 0},
                            new float[] {0, 0, 0, 1, 0},
                            new float[] {0, 0, 0, 0, 1}
                        });
                case PictureRecolor.Sepia:
                    return new ColorMatrix(new float[][]  
                        {
							new float[] {0.393f, 0.349f, 0.272f, 0, 0},
                            new float[] {0.769f, 0.686f, 0.534f, 0, 0},
                            new float[] {0.189f, 0.168f, 0.131f, 0, 0},
                            new float[] {0, 0, 0, 1, 0},
                            new float[] {0, 0, 0, 0, 1}
                        });
                // Each channel becomes 1.5 * (R + G + B) - 1, clipped to 0..1, so the average of
                // the three channels acts as a threshold near 0.22. Example: a grey of 0.5 gives
                // 1.25, which is white; a grey of 0.2 gives -0.1, which is black.
                case PictureRecolor.BlackAndWhite:
                    return new ColorMatrix(new float[][]  
                        {
                            new float[] {1.5f, 1.5f, 1.5f, 0, 0},
                            new float[] {1.5f, 1.5f, 1.5f, 0, 0},
                            new float[] {1.5f, 1.5f, 1.5f, 0, 0},
                            new float[] {0, 0, 0, 1, 0},
                            new float[] {-1f, -1f, -1f, 0, 1}
                        });
                case PictureRecolor.Darken:
                    // Red, green and blue at half strength; alpha is kept.
                    return new ColorMatrix(new float[][]
                        {
                            new float[] {0.5f, 0, 0, 0, 0},
                            new float[] {0, 0.5f, 0, 0, 0},
                            new float[] {0, 0, 0.5f, 0, 0},
                            new float[] {0, 0, 0, 1, 0},
                            new float[] {0, 0, 0, 0, 1}
                        });
                // Each channel becomes 0.3 * c + 0.803, with alpha kept. Example: black becomes
                // 0.803, and white becomes 1.103, which is clipped to 1.
                case PictureRecolor.Washout:
                    float scale = 1.803f;
                    float alpha = 0.3f;

                    float bias = scale - 1.0f;

                    return new ColorMatrix(new float[][]  
                        {
                            new float[] {alpha, 0, 0, 0, 0},
                            new float[] {0, alpha, 0, 0, 0},
                            new float[] {0, 0, alpha, 0, 0},
                            new float[] {0, 0, 0, 1, 0},
                            new float[] {bias, bias, bias, 0, 1}
                        });
            }

            // Any recolor value without a case above reaches this point; the colour's channels are
            // scaled to 0..1.
            float red = (float)color.R / 0xFF;
            float green = (float)color.G / 0xFF;
            float blue = (float)color.B / 0xFF;
            float alpha2 = (float)color.A / 0xFF;

            float plus = 0;

            ColorMatrix recolorMatrix =
                new ColorMatrix(new float[][]  
                    {
                        new float[] {red, 0,      0,      0, 0},
                        new float[] {0,      green, 0,      0, 0},
                        new float[] {0,      0,      blue, 0, 0},
                        new float[] {0,      0,      0,      alpha2 /*Opacity*/, 0},
                        new float[] {0, 0, 0, 0, 1}
                    });

            // Custom only scales each channel and the alpha by the colour's components, with no
            // grayscale step.
            if (recolor == PictureRecolor.Custom)
                return recolorMatrix;

            // Because of Multiply's order, grayscale runs first and the tint second. Example for
            // Dark: grey 0.5 with the colour (255,128,0) gives (0.5, about 0.25, 0).
            ColorMatrix grayScaleMatrix =
                new ColorMatrix(new float[][]  
                    {
                        new float[] {0.3086f, 0.3086f, 0.3086f, 0, 0},
                        new float[] {0.6094f, 0.6094f, 0.6094f, 0, 0},
                        new float[] {.0820f, .0820f, .0820f, 0, 0},
                        new float[] {0, 0, 0, 1, 0},
                        new float[] {plus, plus, plus, 0, 1}
                    });

            // Light replaces the scaling tint with one that adds the colour to the grey. Example:
            // grey 0.5 with pure red gives (1.0 after clipping, 0.5, 0.5). Alpha is still scaled
            // by the colour's alpha.
            if (recolorType == PictureRecolorType.Light)
            {
                recolorMatrix = new ColorMatrix(new float[][]
                    {
                        new float[] {1f, 0, 0, 0, 0},
                        new float[] {0, 1f, 0, 0, 0},
                        new float[] {0, 0, 1f, 0, 0},
                        new float[] {0, 0, 0, alpha2 /*Opacity*/, 0},
                        new float[] {red, green, blue, 0, 1}
                    });
            }

            return AppearancePainter.Multiply(recolorMatrix, grayScaleMatrix);
        }

        /// <summary>
        /// Uses Color.Empty and Dark, so only the fixed cases and the values reaching the tint path
        /// with that colour apply.
        /// </summary>
        public static ColorMatrix GetColorMatrix(PictureRecolor recolor)
        {
            return GetColorMatrix(recolor, Color.Empty, PictureRecolorType.Dark);
        }
    }
}
