/*
 * Paints an appearance's outline and fill with GDI+, and writes its picture fill into a vector
 * shape when publishing. PaintLine builds one pen (solid colour, linear gradient or path gradient)
 * and strokes the shape path through DrawFrame, then may add an inset inner stroke. PaintFill
 * either hands the path to the slide's appearance or fills it directly. It may first shrink the
 * path by the margins and may render into an offscreen bitmap that the overlay fill then reads.
 * SetPictureFill saves the fill image to the publish folders, registers it with the player service
 * and vector shape, then emits a tiled or stretched bitmap fill.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Appearance;
using Zaldaren.DataModel.Enums;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.IO;
using Zaldaren.Player;
using ImagePublisher = Zaldaren.Design.Publish.ImagePublisher;

namespace Zaldaren.Design.DataModel
{
    public abstract partial class Appearance<TModel> : ModelDisposableItem<TModel>, IAppearance
        where TModel : AppearanceModel, new()
    {
        #region Line

        /// <summary>
        /// Does nothing unless the Line flag is set in state. Mask drawing replaces any non-None
        /// line type with Solid, uses no dash pattern and draws with fully transparent black.
        /// </summary>
        private void PaintLine(PaintLayerEventArgs e, Graphics g, GraphicsPath path, RectangleF r,
            AppearanceDrawState state, DrawingTheme drawingTheme, float shapeRotation, bool rotateWithShape, float alphaMultiplier)
        {
            if ((state & AppearanceDrawState.Line) == AppearanceDrawState.Line)
            {
                var isMask = (state & AppearanceDrawState.Mask) == AppearanceDrawState.Mask;
                var lineType = LineType;
                if (lineType != LineType.None && isMask)
                {
                    lineType = LineType.Solid;
                }

                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                // The line width is rounded up to whole pixels, e.g. 1.2 becomes 2. The gradient
                // rectangle gr is r grown by that width on every side, so gradients span the full
                // stroke.
                var width = (int)Math.Ceiling(LineWidthInPixels);
                var gr = r;
                gr.Inflate(width, width);

                // Doubling happens after gr is built, so gr keeps the single width while the pen
                // gets twice that width.
                if (PenAlignment == PenAlignment.Outset && LineStyle.LineCompoundType == CompoundType.Triple)
                {
                    width = width * 2;
                }

                // An empty array means no dashing; each pen below sets a custom dash style only
                // when this array has entries.
                var dashPattern = new float[] { };


                if (!isMask)
                {
                    var dashType = this.LineStyle.LineDashType;
                    // A dash type with no pattern (null result) leaves the line solid.
                    var dashTypePattern = DashTypeAttribute.GetDashTypePattern(dashType);
                    if (dashTypePattern != null)
                    {
                        dashPattern = dashTypePattern;
                    }
                }

                if (lineType == LineType.Solid)
                {
                    var sc = !isMask ? SolidLine.Color.ToColor(drawingTheme) : Color.FromArgb(0, Color.Black);

                    // The solid line scales its colour by e.Alpha whenever it is below 1,
                    // independent of e.ShouldOverrideAlpha, which only the fill consults.
                    if (e.Alpha < 1)
                    {
                        sc = sc.ApplyAlpha(e.Alpha);
                    }

                    using (var pen = new Pen(sc, width))
                    {
                        if (dashPattern.Length > 0)
                        {
                            pen.DashStyle = DashStyle.Custom;
                            pen.DashPattern = dashPattern;
                        }

                        // With an inner stroke the main pen is also drawn inset, so both strokes
                        // sit inside the path outline.
                        if (InnerStroke)
                        {
                            pen.Alignment = PenAlignment.Inset;
                        }

                        // Transform and Transform calls here change the caller's path object in
                        // place, shifting it half a pixel left. The inner stroke drawn later and
                        // any later use of the same path see the shifted geometry.
                        if ((e.Contains(PaintState.Transform) || e.Contains(PaintState.ShapeRotate)))
                        {
                            path.Inflate(-0.5f, 0);
                            using (var matrix = new Matrix())
                            {
                                matrix.Translate(-0.5f, 0);
                                path.Transform(matrix);
                            }
                        }

                        DrawFrame(g, pen, path);
                    }
                }
                else if (lineType == LineType.Gradient)
                {
                    if (GradientLine.Type == GradientType.Linear)
                    {
                        // The angle combines the shape rotation, the gradient's own angle and both
                        // rotate-with-shape flags. The result sets the direction of the linear
                        // brush across gr.
                        float angle = new GradientRotationAngleCalculator(shapeRotation, GradientLine.Angle, GradientLine.RotateWithShape, rotateWithShape).CalculateRotatedGradientAngle();

                        // Both brush colours start empty because InterpolationColors replaces them
                        // with the full theme-resolved colour blend on the next line.
                        using (var brush = new LinearBrush(gr, Color.Empty, Color.Empty, angle))
                        {
                            brush.Brush.InterpolationColors = this.GradientLine.GetColorBlend(drawingTheme, alphaMultiplier);

                            using (var pen = new Pen(brush.Brush, width))
                            {
                                if (dashPattern.Length > 0)
                                {
                                    pen.DashStyle = DashStyle.Custom;
                                    pen.DashPattern = dashPattern;
                                }

                                DrawFrame(g, pen, path);
                            }
                        }
                    }
                    else
                    {
                        // Non-linear gradients use a PathGradientBrush whose outline gp is a
                        // circle (Radial), the rectangle gr (Rectangular) or a copy of the shape
                        // path.
                        using (var gp = new GraphicsPath())
                        {
                            if (GradientLine.Type == GradientType.Radial)
                            {
                                var cpt = GradientLine.CenterPoint;

                                // A negative width means the rectangle is mirrored horizontally,
                                // so a centre at the right edge (X 1) moves to the left edge (X 0)
                                // and back. Values strictly between 0 and 1 are left as they are.
                                // For example, (1, 0.5) becomes (0, 0.5).
                                if (r.Width < 0f)
                                {
                                    if (cpt.X == 1.0f)
                                    {
                                        cpt.X = 0f;
                                    }
                                    else if (cpt.X == 0f)
                                    {
                                        cpt.X = 1f;
                                    }
                                }

                                if (r.Height < 0f)
                                {
                                    if (cpt.Y == 1.0f)
                                    {
                                        cpt.Y = 0.0f;
                                    }
                                    else if (cpt.Y == 0.0f)
                                    {
                                        cpt.Y = 1f;
                                    }
                                }

                                // After normalizing, r has positive width and height; the flipped
                                // centre point keeps the gradient origin on the same visual
                                // corner.
                                r = r.NormalizeRectangle();

                                // maxDistance is the diagonal of gr, and rrect is a square of that
                                // side centred on r. Example: r = (0,0,30,40) with width 0 gives a
                                // diagonal of 50 and rrect = (-10,-5,50,50).
                                float maxDistance = (float)Math.Sqrt((gr.Width * gr.Width) + (gr.Height * gr.Height));

                                var rrect = new RectangleF(
                                    r.Left - ((maxDistance - r.Width) / 2),
                                    r.Top - ((maxDistance - r.Height) / 2),
                                    maxDistance, maxDistance);

                                // The corner cases use exact float equality, so only a centre
                                // exactly on a corner gets a corner-centred circle. Every other
                                // centre point falls to the final branch, a circle centred on
                                // rrect.
                                if (cpt.X == 1 && cpt.Y == 1)
                                {
                                    // The circle is centred on the bottom-right corner with radius
                                    // equal to rrect's diagonal, so it covers the whole square.
                                    // With the 50-unit square above, the radius is about 70.7.
                                    float distance = rrect.Location.Distance(new PointF(rrect.Right, rrect.Bottom));
                                    gp.AddEllipse(
                                        rrect.Right - distance,
                                        rrect.Bottom - distance,
                                        distance * 2,
                                        distance * 2);
                                }
                                else if (cpt.X == 1 && cpt.Y == 0)
                                {
                                    float distance = new PointF(rrect.Right, rrect.Top).Distance(new PointF(rrect.Left, rrect.Bottom));

                                    gp.AddEllipse(
                                        rrect.Right - distance,
                                        rrect.Top - distance,
                                        distance * 2,
                                        distance * 2);
                                }
                                else if (cpt.X == 0 && cpt.Y == 0)
                                {
                                    float distance = new PointF(rrect.Left, rrect.Top).Distance(new PointF(rrect.Right, rrect.Bottom));
                                    gp.AddEllipse(
                                        rrect.Left - distance, rrect.Top - distance, distance * 2, distance * 2);

                                }
                                else if (cpt.X == 0 && cpt.Y == 1)
                                {
                                    float distance = new PointF(rrect.Left, rrect.Bottom).Distance(new PointF(rrect.Right, rrect.Top));
                                    gp.AddEllipse(
                                        rrect.Left - distance, rrect.Bottom - distance, distance * 2, distance * 2);
                                }
                                else
                                {
                                    // Radius is the distance from rrect's corner to its centre,
                                    // giving the circle that passes through rrect's corners. With
                                    // the 50-unit square this radius is about 35.4.
                                    var center = new PointF(rrect.Left + rrect.Width / 2, rrect.Top + rrect.Height / 2);
                                    float distance = rrect.Location.Distance(center);
                                    gp.AddEllipse(
                                        center.X - distance, center.Y - distance, distance * 2, distance * 2);
                                }
                            }
                            else if (GradientLine.Type == GradientType.Rectangular)
                            {
                                gp.AddRectangle(gr);
                            }
                            else
                            {
                                gp.AddPath(path, false);
                            }

                            // The stroke is drawn only when the gradient outline has non-empty
                            // bounds; otherwise no line is painted at all for this gradient.
                            var bounds = gp.GetBounds();
                            if (!bounds.IsEmpty)
                            {
                                using (var brush = new PathGradientBrush(gp))
                                {
                                    brush.InterpolationColors = this.GradientLine.GetPathColorBlend(drawingTheme, alphaMultiplier);
                                    using (var pen = new Pen(brush, width))
                                    {
                                        if (dashPattern.Length > 0)
                                        {
                                            pen.DashStyle = DashStyle.Custom;
                                            pen.DashPattern = dashPattern;
                                        }

                                        DrawFrame(g, pen, path);
                                    }
                                }
                            }
                        }
                    }
                }

                // Tests the LineType property rather than the mask-adjusted local, and is skipped
                // for masks. The inner stroke always uses a solid theme colour and is not dashed.
                if (InnerStroke && !isMask && LineType != LineType.None)
                {
                    var lineWidth = InnerStrokeWidth;
                    using (var pen = new Pen(InnerStrokeColor.ToColor(drawingTheme.ThemeColors, drawingTheme.ThemeColorScheme), lineWidth))
                    {
                        pen.Alignment = PenAlignment.Inset;
                        using (GraphicsPath innerPath = (GraphicsPath)path.Clone())
                        {
                            // The cloned path is shrunk by half the inner pen width, e.g. a width
                            // of 4 pulls it in by 2. Together with Inset alignment this keeps the
                            // inner stroke inside the outer one. The clone is disposed afterwards,
                            // so the original path is untouched here.
                            var sw = pen.Width / 2;
                            innerPath.Inflate(-sw, -sw);
                            DrawFrame(g, pen, innerPath);
                        }
                    }
                }
            }
        }

        #endregion Line

        #region Fill

        /// <summary>
        /// Does nothing unless the Fill flag is set. Mask and opaque-mask states force a solid
        /// fill. gstate must be a state saved from g by the caller, because the rotated
        /// slide-appearance branch restores it. transform is used only for the pattern scale and
        /// for passing to the slide appearance.
        /// </summary>
        public void PaintFill(PaintLayerEventArgs e, Graphics g, GraphicsPath path, RectangleF r,
            AppearanceDrawState state, float rotation, GraphicsState gstate, bool rotateWithShape, RectangleF itemBounds, Matrix transform = null)
        {
            if ((state & AppearanceDrawState.Fill) == AppearanceDrawState.Fill)
            {
                var isMask = (state & AppearanceDrawState.Mask) == AppearanceDrawState.Mask;
                var isOpaqueMask = (state & AppearanceDrawState.OpaqueMask) == AppearanceDrawState.OpaqueMask;
                var fillType = FillType;

                if (isMask || isOpaqueMask)
                {
                    fillType = FillType.Solid;
                }

                // Appearance fill paints the slide's own background through this shape's path over
                // a rectangle the size of the slide at the origin. Without a callback or slide
                // appearance it falls through to the ordinary fill branches.
                if (fillType == FillType.Appearance && Callback != null && Callback.SlideAppearance != null)
                {
                    var rect = new Rectangle(new Point(0, 0), Callback.SlideSize);
                    if (rotation != 0)
                    {
                        // The graphics is rotated by -rotation about r's centre while a copy of
                        // the path is rotated by +rotation. The path therefore lands where it was,
                        // but the slide-sized rectangle is drawn counter-rotated by the shape's
                        // rotation.
                        using (var matrix = g.Transform)
                        {
                            matrix.RotateAt(-rotation, r.CenterPt());
                            g.Transform = matrix;

                            using (GraphicsPath gp2 = (GraphicsPath)path.Clone())
                            {
                                using (var matrix2 = new Matrix())
                                {
                                    matrix2.RotateAt(rotation, r.CenterPt());
                                    gp2.Transform(matrix2);

                                    Callback.SlideAppearance.Paint(e, g, rect, gp2, 0, AppearanceDrawState.Fill, false, transform);
                                }
                            }
                        }

                        // Restores the caller's saved state to undo the rotation applied to g
                        // above.
                        g.Restore(gstate);
                    }
                    else
                    {
                        Callback.SlideAppearance.Paint(e, g, rect, path, 0, AppearanceDrawState.Fill, false, transform);
                    }
                }
                else
                {
                    // rp is the fill rectangle, possibly shrunk by margins. gsave keeps the
                    // caller's graphics so g can be redirected to an offscreen bitmap and swapped
                    // back. alpha is e.Alpha only when the event asks to override it, else 1.
                    var rp = r;
                    var gsave = g;
                    Graphics pg = null;
                    Bitmap bitmap = null;
                    var alpha = e.ShouldOverrideAlpha
                        ? e.Alpha
                        : 1f;

                    var pathToUse = path;

                    try
                    {

                        // When the gradient overlay blends with an image, the base fill is drawn
                        // into an offscreen 32-bit ARGB bitmap. The bitmap is sized to the path
                        // bounds with width and height truncated to whole pixels. Translating by
                        // the rounded bounds origin maps the path's top-left to pixel (0,0), and
                        // the white clear gives the base fill a known background.
                        if (this.FillHasOverlayUsesImageBlend)
                        {
                            var b = pathToUse.GetBounds();
                            bitmap = new Bitmap((int)b.Width, (int)b.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                            pg = Graphics.FromImage(bitmap);
                            var location = Point.Round(b.Location);
                            pg.TranslateTransform(-location.X, -location.Y);
                            g = pg;
                            g.Clear(Color.White);
                        }

                        // Margins shrink the fill area, and when a line is drawn they shrink it
                        // further by half the rounded-up line width. Example: r = (0,0,100,50),
                        // margins 10 all round and a line width of 3 give an inset of 1.5 and rp =
                        // (11.5,11.5)-(88.5,38.5).
                        if (!this.Margins.IsEmpty)
                        {
                            var size = 0f;

                            if (LineType != LineType.None)
                            {
                                size = (float)Math.Ceiling(LineWidthInPixels) / 2;
                            }

                            var margins = RectangleF.FromLTRB(this.Margins.Left, this.Margins.Top, this.Margins.Right, this.Margins.Bottom);

                            rp = RectangleF.FromLTRB(r.Left + margins.Left, r.Top + margins.Top,
                                r.Right - margins.Right, r.Bottom - margins.Bottom);

                            rp.Inflate(-size, -size);

                            // The path is cloned so the caller's path stays unchanged; the finally
                            // block disposes only this clone.
                            pathToUse = (GraphicsPath)path.Clone();

                            var old = pathToUse.GetBounds();
                            var os = RectangleF.FromLTRB(old.Left + margins.Left, old.Top + margins.Top,
                                old.Right - margins.Right, old.Bottom - margins.Bottom);
                            os.Inflate(-size, -size);

                            // WarpPath maps the path's old bounds onto the inset rectangle os
                            // through its top-left, top-right and bottom-left points, scaling the
                            // shape inward by the margins.
                            pathToUse.WarpPath(new[] { new PointF(os.Left, os.Top), new PointF(os.Right, os.Top), new PointF(os.Left, os.Bottom) },
                                old);
                        }


                        if (fillType == FillType.Solid)
                        {
                            // Colour choice: mask gives transparent black, opaque mask gives solid
                            // black, otherwise the theme-resolved solid fill colour.
                            var fc = !isMask ? (!isOpaqueMask ? SolidFill.Color.ToColor(e.DrawingTheme) : Color.Black) : Color.FromArgb(0, Color.Black);

                            if (e.ShouldOverrideAlpha)
                            {
                                // Only the colour's alpha channel is scaled and then truncated,
                                // e.g. alpha 0.5 on A = 255 gives 127.
                                fc = Color.FromArgb((int)(alpha * fc.A), fc);
                            }
                            using (var brush = new SolidBrush(fc))
                            {
                                g.FillPath(brush, pathToUse);
                            }
                        }
                        else if (fillType == FillType.Gradient)
                        {
                            // Gradient fill receives both the item bounds and the margin-adjusted
                            // rectangle rp, plus the rotation flags and alpha.
                            GradientFill.PaintFill(g, pathToUse, itemBounds, rp, rotation, rotateWithShape, e.DrawingTheme, null,alpha);
                        }
                        else if (fillType == FillType.Picture)
                        {
                            PaintPictureFill(e, g, rp, pathToUse, itemBounds, rotation, rotateWithShape);
                        }
                        else if (fillType == FillType.Pattern)
                        {
                            var scale = 1f;
                            // IMPORTANT: We fetch the MATRIX SCALE here, not the image scale, the image scale
                            // will get added in later upon calculation of the patter
                            if (transform != null)
                            {
                                using (var m = transform.Clone())
                                {
                                    if (rotation != 0)
                                    {
                                        // The shape's rotation is undone on the cloned matrix
                                        // before its first element is read as the scale.
                                        m.RotateAt(-rotation, new PointF(Math.Abs(itemBounds.Width) / 2f, Math.Abs(itemBounds.Height) / 2f));
                                    }
                                    scale = m.Elements[0];// Assumption: ScaleX, ScaleY are the same
                                }
                            }

                            PatternFill.Paint(g, pathToUse, rotation, scale, e.DrawingTheme, alpha);
                        }

                        // The offscreen graphics is released here, and set to null so the finally
                        // block does not dispose it twice. The bitmap itself stays alive for the
                        // overlay call below.
                        if (pg != null)
                        {
                            pg.Dispose();
                            pg = null;
                        }

                        // Drawing returns to the caller's graphics. The overlay and shine below
                        // paint onto the real target, not the offscreen bitmap.
                        g = gsave;

                        // Overlay and shine are skipped for masks and for no fill. An opaque mask
                        // still reaches here because its fill type was forced to Solid.
                        if (!isMask && fillType != FillType.None)
                        {
                            if (this.OverlayFillType != FillType.None)
                            {
                                // The bitmap is null unless the image-blend path above rendered
                                // the base fill into it.
                                PaintOverlayFill(g, pathToUse, r, pathToUse.GetBounds(), rotation, rotateWithShape, e.DrawingTheme, alpha, bitmap);
                            }

                            // Tests the configured FillType property, so shine appears only for a
                            // real solid fill. It takes the unscaled theme colour, ignoring the
                            // alpha override.
                            if (Shine && this.FillType == FillType.Solid)
                            {
                                var shineColor = SolidFill.Color.ToColor(e.DrawingTheme);
                                AppearancePainter.PaintShine(g, pathToUse, r, shineColor, 0.12f);
                            }
                        }
                    }
                    finally
                    {
                        // Disposes the margin clone only when one was made, never the caller's
                        // path. The bitmap and graphics are released here even if a paint call
                        // throws.
                        if (pathToUse != path)
                        {
                            pathToUse.Dispose();
                            pathToUse = null;
                        }

                        if (pg != null)
                        {
                            pg.Dispose();
                            pg = null;
                        }

                        if (bitmap != null)
                        {
                            bitmap.Dispose();
                            bitmap = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only when a gradient overlay exists and its blend mode needs the base fill as an
        /// image; PaintFill then renders the base fill offscreen first.
        /// </summary>
        private bool FillHasOverlayUsesImageBlend => GradientOverlayFill != null &&
                                                     GradientOverlayFill.BlendMode == BlendMode.UsesImage;

        #endregion Fill

        /// <summary>
        /// Runs under the picture fill's SyncRoot lock for its whole body. The image container is
        /// disposed on exit, and a missing image returns early, leaving v without any fill.
        /// </summary>
        internal void SetPictureFill(IPlayerService service, bwVectorShape vectorShape, bwVectorData v, RectangleF r,
            AppearanceDrawState state, RectangleF itemBounds, float rotation)
        {
            var pictureFill = this.PictureFill;

            lock (pictureFill.SyncRoot)
            {
                using (var container = pictureFill.GetImage())
                {
                    var image = container?.Image;

                    if (image == null)
                    {
                        return;
                    }

                    // gr is the normalized item bounds. Its absolute rounded size becomes the fill
                    // size in the non-tiled StartBitmapFill call.
                    var gr = itemBounds.NormalizeRectangle();

                    // Default file target in the content folder, used when the fill has no asset.
                    // newSize starts as the image size and dataType as Bitmap; either may be
                    // replaced by the publisher call below.
                    var imageName = "Papyrus.jpeg";
                    var path = Path.Combine(service.ContentFolder, imageName);
                    var project = ProjectProvider.Current;

                    var newSize = image.Size;
                    var dataType = eImageDataType.Bitmap;
                    var swf = service.Swf;
                    var iOS = service.iOS;
                    var html5 = service.Html5;
                    var html5File = service.Html5Folder;
                    var mobileFile = service.Html5Folder;
                    var crop = Point.Empty;

                    if (this.PictureFill.Asset != null)
                    {
                        var size = gr.Size.ToSize();
                        var scaled = Size.Empty;

                        // For HTML5 or iOS output, tiled fills publish at the image's own size.
                        // Stretched fills publish at the bounds size, reduced by the crop offsets
                        // and multiplied by the stage-height scale factor. Example: a 200-wide
                        // bounds with left and right offsets of 10 and a factor of 1 gives 160.
                        if (html5 || iOS)
                        {
                            if (PictureFill.Tile)
                            {
                                scaled = newSize;
                            }
                            else
                            {
                                var stagesize = service.ImageContext.StageSize;
                                var scaleFactor = ImagePublisher.GetPublishScaleFactor(stagesize.Height);

                                var xScale = (100 - (this.PictureFill.OffsetLeft + this.PictureFill.OffsetRight)) / 100f * scaleFactor;
                                var yScale = (100 - (this.PictureFill.OffsetTop + this.PictureFill.OffsetBottom)) / 100f * scaleFactor;

                                scaled = new Size((int)Math.Round(Math.Abs(size.Width) * xScale), (int)Math.Round(Math.Abs(size.Height) * yScale));
                            }
                        }

                        var maxd = Math.Max(size.Width, size.Height);
                        // The largest allowed published size is a square twice the bounds' larger
                        // side, e.g. 400x400 for 200x100 bounds.
                        var max = new Size((int)Math.Round(maxd * 2f), (int)Math.Round(maxd * 2f));

                        // The publisher saves the image, falling back to the project's player
                        // cache when the service has none. It reports the published size and data
                        // type and may fill in the HTML5 and mobile file paths and crop.
                        path = ImagePublisher.SaveImageToFolder(service.Cache ?? project.PlayerCache,
                            this.PictureFill.Asset.AssetType, this.PictureFill.Asset.Size, image,
                            PictureFill.Asset.UniqueKey, this.PictureFill as IPictureFormat,
                            vectorShape.DrawingTheme,
                            service.ContentFolder, max,
                            itemBounds,
                            service.PublishSettings.JpegQuality, Color.Empty,
                            false, RectangleF.Empty,
                            out newSize, ref dataType, swf, iOS, html5, false,
                            size,
                            ref html5File, ref mobileFile, ref crop, scaled);

                        // Only the returned file name is kept and recombined with the content
                        // folder, so the path always points into that folder.
                        imageName = Path.GetFileName(path);
                        path = Path.Combine(service.ContentFolder, imageName);
                    }
                    else
                    {
                        // Without an asset, the image is written under the fixed name. An existing
                        // file of that name is kept rather than overwritten, and the same rule
                        // applies to the HTML5 and mobile copies.
                        if (!File.Exists(path))
                        {
                            image.Save(path);
                        }

                        if (html5)
                        {
                            if (!Directory.Exists(service.Html5Folder))
                            {
                                Directory.CreateDirectory(service.Html5Folder);
                            }
                            html5File = Path.Combine(service.Html5Folder, imageName);
                            if (!File.Exists(html5File))
                            {
                                image.Save(html5File);
                            }
                        }

                        if (iOS)
                        {
                            if (!Directory.Exists(service.Html5Folder))
                            {
                                Directory.CreateDirectory(service.Html5Folder);
                            }
                            // The mobile copy goes into the HTML5 folder under the same name, so
                            // with both HTML5 and iOS it is the same file as html5File.
                            mobileFile = Path.Combine(service.Html5Folder, imageName);
                            if (!File.Exists(mobileFile))
                            {
                                image.Save(mobileFile);
                            }
                        }
                    }

                    if (swf)
                    {
                        service.AddFile(path);
                    }

                    // Player references are relative: the folder name plus the file name, not full
                    // disk paths.
                    var src = service.ContentFolderName + "/" + imageName;
                    var html5Src = service.Html5FolderName + "/" + Path.GetFileName(html5File);
                    var image2 = vectorShape.AddImage(src, html5Src, html5Src, newSize.Width, newSize.Height, dataType);

                    if (html5)
                    {
                        service.AddFile(html5File);
                        image2.Asset.Html5Url = service.Html5FolderName + "/" + Path.GetFileName(html5File);
                        image2.Asset.Mask = ImagePublisher.GetRLEMask(html5File);

                        image2.Asset.MobileXOffset = vectorShape.XOffset;
                        image2.Asset.MobileYOffset = vectorShape.YOffset;
                        // A file size the helper cannot read is recorded as 0. When iOS is also
                        // targeted, the block below overwrites FileSize and the mobile offsets.
                        image2.Asset.FileSize = html5File.GetFileSizeSafe() ?? 0;
                    }

                    if (iOS)
                    {
                        service.AddFile(mobileFile);
                        image2.Asset.MobileUrl = service.Html5FolderName + "/" + Path.GetFileName(mobileFile);
                        image2.Asset.MobileXOffset = vectorShape.XOffset;
                        image2.Asset.MobileYOffset = vectorShape.YOffset;
                        image2.Asset.FileSize = mobileFile.GetFileSizeSafe() ?? 0;

                    }

                    // since we scale the bitmap in the XFL, we don't want to rotate it as well (it will 
                    // actually rotate later for the vector shape rotation)
                    var orh = r;

                    // This flag is true only when the picture must not turn with the shape and the
                    // shape is rotated. r is then replaced by the rotated rectangle, and the fill
                    // receives the negated, normalized rotation.
                    var rotateWithShape = !this.PictureFill.RotateWithShape && rotation != 0;

                    if (rotateWithShape)
                    {
                        r = r.RotateRectangle(rotation);
                    }

                    var finalrotation = 0f;
                    if (rotateWithShape)
                    {
                        finalrotation = (-rotation).NormalizeAngle();
                    }

                    // The player takes opacity rather than transparency, so a transparency of 25
                    // becomes 75.
                    var transparency = 100 - this.PictureFill.Transparency;

                    if (this.PictureFill.Tile)
                    {
                        eMirrorType vectorMirrorType;
                        // Only the three flip wrap modes map to mirroring; any other wrap mode
                        // tiles without mirroring.
                        switch (PictureFill.MirrorType)
                        {
                            case WrapMode.TileFlipX:
                                vectorMirrorType = eMirrorType.MirrorX;
                                break;
                            case WrapMode.TileFlipY:
                                vectorMirrorType = eMirrorType.MirrorY;
                                break;
                            case WrapMode.TileFlipXY:
                                vectorMirrorType = eMirrorType.MirrorXY;
                                break;
                            default:
                                vectorMirrorType = eMirrorType.NoMirror;
                                break;
                        }

                        // Tile size is the source image size times the scale percentages, e.g. a
                        // 200-pixel image at ScaleX 50 gives 100-pixel tiles.
                        var scaleX = this.PictureFill.ScaleX / 100f;
                        var scaleY = this.PictureFill.ScaleY / 100f;
                        var width = image.Width * scaleX;
                        var height = image.Height * scaleY;
                        var offsetx = this.PictureFill.OffsetX;
                        var offsety = this.PictureFill.OffsetY;

                        // These offsets centre one tile in r, e.g. r.Left 0, r.Width 300 and a
                        // tile width of 100 give 100. An alignment value not listed leaves the raw
                        // OffsetX/OffsetY unchanged.
                        var horzOffset = r.Left + (r.Width - width) / 2;
                        var vertOffset = r.Top + (r.Height - height) / 2;

                        switch (PictureFill.Alignment)
                        {
                            case ContentAlignment.TopLeft:
                                offsetx = offsetx + r.X;
                                offsety = offsety + r.Y;
                                break;
                            case ContentAlignment.TopCenter:
                                offsetx = offsetx + horzOffset;
                                offsety = offsety + r.Y;
                                break;
                            case ContentAlignment.TopRight:
                                offsetx = offsetx + r.Right - width;
                                offsety = offsety + r.Y;
                                break;
                            case ContentAlignment.MiddleLeft:
                                offsetx = offsetx + r.X;
                                offsety = offsety + vertOffset;
                                break;
                            case ContentAlignment.MiddleCenter:
                                offsetx = offsetx + horzOffset;
                                offsety = offsety + vertOffset;
                                break;
                            case ContentAlignment.MiddleRight:
                                offsetx = offsetx + r.Right - width;
                                offsety = offsety + vertOffset;
                                break;
                            case ContentAlignment.BottomLeft:
                                offsetx = offsetx + r.X;
                                offsety = offsety + r.Bottom - height;
                                break;
                            case ContentAlignment.BottomCenter:
                                offsetx = offsetx + horzOffset;
                                offsety = offsety + r.Bottom - height;
                                break;
                            case ContentAlignment.BottomRight:
                                offsetx = offsetx + r.Right - width;
                                offsety = offsety + r.Bottom - height;
                                break;
                        }

                        if (rotateWithShape)
                        {
                            // The aligned tile origin is turned about the centre of the unrotated
                            // rectangle by the same angle passed to the fill, so the tiling stays
                            // anchored to the shape.
                            var offset = ImagingHelper.RotatePoint(new PointF(offsetx, offsety), orh.Center(), finalrotation);
                            offsetx = offset.X;
                            offsety = offset.Y;
                        }

                        // No tile fill is started when either scale is zero or negative.
                        // imageScaleFactor corrects for a published image of a different width,
                        // e.g. a 400-pixel source published at 200 gives 2, so ScaleX 0.5 becomes
                        // 1.0.
                        if (PictureFill.ScaleX > 0 && PictureFill.ScaleY > 0)
                        {
                            var imageScaleFactor = newSize.Width != image.Width
                                ? (float)image.Width / (float)newSize.Width
                                : 1f;

                            v.StartBitmapTileFill(image2.Id, (int)offsetx, (int)offsety, finalrotation, scaleX * imageScaleFactor, scaleY * imageScaleFactor, transparency, vectorMirrorType);
                        }
                    }
                    else
                    {
                        var rectF = r;

                        // The crop rectangle comes from the percentage offsets measured from
                        // (0,0), not from r's position. Example: width 200 with left and right
                        // offsets of 10 gives 20 to 180, 160 wide. With a 320-pixel published
                        // image that makes ratioX 0.5.
                        var w = rectF.Width * PictureFill.OffsetLeft / 100f;
                        var h = rectF.Height * PictureFill.OffsetTop / 100f;
                        var w2 = rectF.Width - rectF.Width * PictureFill.OffsetRight / 100f;
                        var h2 = rectF.Height - rectF.Height * PictureFill.OffsetBottom / 100f;
                        var rectC = RectangleF.FromLTRB(w, h, w2, h2);

                        var ratioX = rectC.Width / (float)newSize.Width;
                        var ratioY = rectC.Height / (float)newSize.Height;

                        if (rotateWithShape)
                        {
                            // For an unrotated picture on a rotated shape, the crop origin is
                            // moved by the top-left of the original rectangle rotated back by the
                            // fill angle.
                            var rectRot = orh.RotateRectangle(-finalrotation);
                            w += rectRot.Left;
                            h += rectRot.Top;
                        }

                        // The bitmap fill size is the absolute rounded size of the item bounds,
                        // placed at the rounded crop offsets with the computed stretch ratios,
                        // rotation and opacity.
                        v.StartBitmapFill(image2.Id, 0, 0, (int)Math.Round(Math.Abs(gr.Width)), (int)Math.Round(Math.Abs(gr.Height)), (int)Math.Round(w), (int)Math.Round(h), finalrotation, ratioX, ratioY, transparency);
                    }
                }
            }
        }
    }
}
