using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing;
using Zaldaren.Drawing.IntelPrimitives.Interop;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Utility;

namespace Zaldaren.Design.Shapes;

public class IppPictureLayerPainter
{
    private readonly PictureLayer pictureLayer;

    public IppPictureLayerPainter(PictureLayer pictureLayer)
    {
        this.pictureLayer = pictureLayer;
    }

    public RectangleF Paint(PaintLayerEventArgs e, RectangleF itemBounds, GraphicsPath maskPath,
        IAppearance appearance, IPictureShape picture, BitmapPrimitive ippBitmap, IImageContext context)
    {
        RectangleF shapeBounds = itemBounds.NormalizeRectangle();
        var newShapeBounds = shapeBounds;
        // While cropping, the mask path is ignored, so the whole image is painted.
        bool hasMask = maskPath != null && !picture.IsCropping;
        if (!hasMask)
            appearance.Paint(e, e.Graphics, shapeBounds, AppearanceDrawState.All);
        else
            appearance.Paint(e, e.Graphics, shapeBounds, maskPath, AppearanceDrawState.Fill);

        var bounds = e.Bits.Roi;
        var originalSize = picture.ImageBounds;
        // This maps image-bound units to bitmap pixels. The crop rectangle is scaled by the same
        // factors.
        float scaleX = ippBitmap.Roi.Width / originalSize.Width;
        float scaleY = ippBitmap.Roi.Height / originalSize.Height;
        RectangleF cropRect = picture.Cropping && pictureLayer.IsDragging
            ? picture.PrivatePictureShapeData.LastCropRect
            : picture.CropRectangle;
        cropRect.X *= scaleX;
        cropRect.Y *= scaleY;
        cropRect.Width *= scaleX;
        cropRect.Height *= scaleY;

        if (picture.IsCropping)
        {
            // For a flipped shape, the crop is measured from the opposite edge. For example,
            // bitmap width 400 and crop right 300 give X = 100.
            if (e.Bounds.Width < 0)
                cropRect.X = ippBitmap.Roi.Width - cropRect.Right;
            if (e.Bounds.Height < 0)
                cropRect.Y = ippBitmap.Roi.Height - cropRect.Bottom;
        }

        // Only a matrix created here is owned and disposed in the finally block. A matrix taken
        // from e is never disposed here.
        Matrix mat = null;
        Matrix transform = e.PaintTransform;
        if (transform == null)
        {
            mat = context.GetMatrix();
            transform = mat;
        }

        BitmapPrimitive buffer = null;
        try
        {
            var points = new[]
            {
                shapeBounds.Location,
                new PointF(shapeBounds.Right, shapeBounds.Bottom),
                newShapeBounds.Location,
                new PointF(newShapeBounds.Right, newShapeBounds.Bottom)
            };
            transform.TransformPoints(points);
            shapeBounds = RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);
            newShapeBounds = RectangleF.FromLTRB(points[2].X, points[2].Y, points[3].X, points[3].Y);

            var bufferBounds = shapeBounds;
            var pictureLocation = picture.Location;
            if (picture.IsStateShape && picture.VisibleContextShape() != picture &&
                picture.Slide is IShapeState shapeState)
            {
                var origin = shapeState.Shape.Origin;
                pictureLocation.Offset(origin);
            }

            var destinationPoints = new[]
            {
                pictureLocation.Location,
                new PointF(pictureLocation.Right, pictureLocation.Bottom)
            };
            transform.TransformPoints(destinationPoints);
            var physicalPictureRect = Rectangle.Round(RectangleF.FromLTRB(destinationPoints[0].X, destinationPoints[0]
                .Y, destinationPoints[1].X, destinationPoints[1].Y)).NormalizeRectangle();
            if (picture.Cropping)
            {
                float cropLeft = cropRect.Left;
                float cropTop = cropRect.Top;
                float cropWidth = cropRect.Width;
                float cropHeight = cropRect.Height;
                // This ratio converts crop pixels to screen units. Below, the shape is extended
                // left and up by the cropped-away part and sized to the whole bitmap.
                float resizeWidthScale = cropWidth / shapeBounds.Width;
                float resizeHeightScale = cropHeight / shapeBounds.Height;
                shapeBounds = shapeBounds.NormalizeRectangle();
                var left = shapeBounds.Left - cropLeft / resizeWidthScale;
                var top = shapeBounds.Top - cropTop / resizeHeightScale;
                shapeBounds = Rectangle.Round(new RectangleF(left, top, ippBitmap.Roi.Width / resizeWidthScale,
                    ippBitmap.Roi.Height / resizeHeightScale));
            }

            var virtualPictureRect = shapeBounds;
            shapeBounds = shapeBounds.NormalizeRectangle();
            var physicalShapeRectangle = Rectangle.Round(shapeBounds);
            // While cropping is being edited, the full bitmap is resized so the part outside the
            // crop can be shown.
            var sourceRect = picture.Cropped && !picture.Cropping ? cropRect : ippBitmap.Roi;
            using (buffer = ippBitmap.Resize(physicalShapeRectangle.Size, sourceRect))
            {
                if (e.Bounds.Width < 0 || e.Bounds.Height < 0)
                    buffer.Mirror(e.Bounds.Width < 0 ? e.Bounds.Height < 0 ? IppiAxis.ippAxsBoth : IppiAxis.ippAxsVertical : IppiAxis.ippAxsHorizontal);

                var colorKey = pictureLayer.ColorKey;
                if (!colorKey.IsEmpty)
                {
                    var colorLower = colorKey;
                    // Pixels within ±10 of the key on every channel, alpha included, are keyed
                    // out. The limits are clamped to 0..255. For example, R = 5 gives a range of
                    // 0..15, and R = 250 gives 240..255.
                    var colorUpper = Color.FromArgb(Math.Max(0, colorLower.A - 10), Math.Max(0, colorLower.R - 10),
                        Math.Max(0, colorLower.G - 10), Math.Max(0, colorLower.B - 10));
                    var colorKeyUpper = Color.FromArgb(Math.Min(255, colorLower.A + 10), Math.Min(255, colorLower.R + 10),
                        Math.Min(255, colorLower.G + 10), Math.Min(255, colorLower.B + 10));
                    buffer.CompColorKey(colorUpper, colorKeyUpper);
                }

                BlendFactory.Create(picture.BlendMode)
                    ?.Apply(buffer, picture.BlendColor.ToColor(e.DrawingTheme));
                if (pictureLayer.PaintAsHidden(e))
                    e.State |= PaintState.Hidden;
                PictureFill.ApplyCorrections(e.PaintState, e.DrawingTheme, buffer, picture as IPictureFormat,
                    e.ShouldOverrideAlpha ? e.Alpha : null);
                var center = new PointF(buffer.Roi.Width / 2f, buffer.Roi.Height / 2f);
                if (picture.Cropping && physicalPictureRect != physicalShapeRectangle)
                {
                    using (var orig = (BitmapPrimitive)buffer.Clone())
                    using (var background = (BitmapPrimitive)buffer.Clone())
                    {
                        // The full image is drawn at reduced alpha 180 over a dark background. The
                        // crop area is then copied back from the untouched clone at full strength.
                        background.Clear(Color.FromArgb(180, Color.Black));
                        background.Blend(buffer, buffer.Roi, background.Roi, IppiAlphaType.OverPremul);
                        buffer.AlphaPremul(180);
                        float transformScaleX = transform.Elements[0];
                        float transformScaleY = transform.Elements[3];
                        var scaleWidth = transformScaleX * picture.Location.Width / picture.CropRectangle.Width;
                        var scale = new PointF(scaleWidth, transformScaleY * picture.Location.Height / picture.CropRectangle.Height);
                        // The crop rectangle is scaled into buffer pixels by the transform scale
                        // and by the ratio of shape size to crop size.
                        var destRect = Rectangle.Round(picture.CropRectangle.Scale(scale));
                        orig.Copy(buffer, destRect, destRect);
                        if (!FloatingPointHelper.Equal(pictureLayer.Rotation, 0, 0.00001))
                        {
                            if (pictureLayer.IsDragging)
                            {
                                // While dragging with rotation, the previous crop offset is undone
                                // in screen pixels.
                                var offset = pictureLayer.PreviousTotalCropOffset().Multiply(-transformScaleX, -transformScaleY);
                                shapeBounds.Offset(offset);
                                physicalShapeRectangle.Offset(Point.Round(offset));
                            }
                            else
                            {
                                var contextBounds = physicalPictureRect;
                                contextBounds.Offset(-physicalShapeRectangle.Left, -physicalShapeRectangle.Top);
                                var ptCenter = contextBounds.CenterF();
                                var imagePtCenter = new PointF(buffer.Roi.Width / 2f, buffer.Roi.Height / 2f);
                                // The centre of the picture is rotated about the buffer centre,
                                // and the difference shifts the bounds to match.
                                var ptRotated = ImagingHelper.RotatePoint(ptCenter, imagePtCenter, pictureLayer.Rotation);
                                var translatedPoint = ptCenter.Subtract(ptRotated);
                                shapeBounds.Offset(translatedPoint);
                                physicalShapeRectangle.Offset(Point.Round(translatedPoint));
                            }
                        }
                    }
                }

                // A hidden state is darkened after all corrections, so recolouring does not undo
                // it.
                if (e.Contains(PaintState.Hidden))
                {
                    var colormatrix = AppearancePainter.GetColorMatrix(PictureRecolor.Darken);
                    buffer.ColorTwist(colormatrix);
                }

                // These ratios map item units to physical pixels. Blur, spread and shadow distance
                // all use them.
                var scaleXRatio = physicalShapeRectangle.Width / Math.Abs(itemBounds.Width);
                var scaleYRatio = physicalShapeRectangle.Height / Math.Abs(itemBounds.Height);

                var selected = e.Contains(PaintState.Selected);

                if (pictureLayer.Shape.SupportsEffect(VisualEffect.SoftEdges) &&
                    appearance.SoftEdgeType != SoftEdgeType.None && !selected)
                {
                    using (var path = pictureLayer.GetPath())
                    using (var transformMatrix = new Matrix())
                    {
                        var rect = Rectangle.Ceiling(itemBounds.NormalizeRectangle());
                        transformMatrix.Scale(scaleXRatio, scaleYRatio);
                        transformMatrix.Translate(itemBounds.X - rect.X, itemBounds.Y - rect.Y);
                        path.Transform(transformMatrix);
                        int spread;
                        using (var alphaMask = AppearancePainter.GetBlurBitmap(physicalShapeRectangle, appearance.SoftEdgeSpread,
                                   itemBounds.Size, path, false, out spread))
                        using (var ippMask = BitmapPrimitive.FromBitmap(alphaMask))
                        {
                            ippMask.FilterBoxBlur(spread);
                            buffer.MultiplyAlphaFromMask(ippMask);
                        }
                    }
                }

                // The buffer is flipped to the surface row order before any rotation or blending.
                buffer.Mirror(IppiAxis.ippAxsHorizontal);

                // The buffer was flipped vertically just above, so Y is measured from the other
                // edge of the surface. For example, height 600 and bottom 150 give Y = 450. The
                // mask rectangle and the buffer rectangle below use the same conversion.
                newShapeBounds.Y = bounds.Height - newShapeBounds.Bottom;
                var physicalRect = Rectangle.Round(newShapeBounds);
                bufferBounds.Y = bounds.Height - bufferBounds.Bottom;
                var physicalBufferRectangle = Rectangle.Round(bufferBounds);
                var paintState = e.PaintState;
                float angle = e.Angle;
                if ((paintState & PaintState.Transform) != 0)
                    angle = e.TransformAngle;
                if (e.TransformRotation != null)
                    angle = e.TransformRotation(angle);
                RotateBufferAndBounds(transform, center, bounds.Height, angle, ref buffer, ref shapeBounds);
                physicalShapeRectangle = Rectangle.Round(shapeBounds);
                // Adding Height − Bottom − Y sets Y to Height − Bottom of the rounded rectangle.
                // This is the same edge flip as above, applied after rotation changed the bounds.
                shapeBounds.Y += bounds.Height - physicalShapeRectangle.Bottom - physicalShapeRectangle.Y;
                physicalShapeRectangle = Rectangle.Round(shapeBounds);
                var clippedDestinationRectangle = ClipRectangleToSurface(bounds, physicalShapeRectangle,
                    out var clippedShapeRectangle);
                // An empty rectangle is skipped, so no pointer is taken into the surface.
                if (physicalShapeRectangle.Width > 0 && physicalShapeRectangle.Height > 0)
                {
                    unsafe
                    {
                        // The surface is 32 bits per pixel with rows of bounds.Width pixels, so
                        // the start pointer is 4 × (row × width + column). For example, width 800,
                        // top 10 and left 5 give a byte offset of 4 × 8005 = 32020.
                        byte* ptr = (byte*)e.Bits.Buffer + 4 * (bounds.Width * clippedDestinationRectangle.Top +
                                                                clippedDestinationRectangle.Left);

                        BitmapPrimitive ippMask = null;
                        var ippRoi = Rectangle.Empty;

                        if (hasMask)
                        {
                            using (var mask = new Bitmap(physicalRect.Width, physicalRect.Height,
                                       System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                            {
                                using (var graphics = Graphics.FromImage(mask))
                                {
                                    var bufferBounds2 = Rectangle.Ceiling(itemBounds.NormalizeRectangle());
                                    graphics.TranslateTransform(-bufferBounds2.Left, -bufferBounds2.Top);
                                    graphics.ScaleTransform(scaleXRatio, scaleYRatio, MatrixOrder.Append);
                                    graphics.FillPath(Brushes.White, maskPath);
                                }

                                ippMask = BitmapPrimitive.FromBitmap(mask);
                                ippMask.Mirror(IppiAxis.ippAxsHorizontal);
                                RotateBufferAndBounds(transform, center, bounds.Height, angle, ref ippMask, ref newShapeBounds);
                                physicalRect = Rectangle.Round(newShapeBounds);
                                // The mask offset is first relative to the rotated mask bounds,
                                // then moved by the amount clipped off the top-left.
                                ippRoi = new(physicalShapeRectangle.Left - physicalRect.Left,
                                    physicalShapeRectangle.Top - physicalRect.Top,
                                    clippedShapeRectangle.Width, clippedShapeRectangle.Height);
                                ippRoi.Offset(clippedDestinationRectangle.Left - physicalShapeRectangle.Left,
                                    clippedDestinationRectangle.Top - physicalShapeRectangle.Top);
                            }
                        }

                        using (ippMask)
                        {
                            if (appearance.Shadow.Visible && !appearance.Shadow.Inner && !selected)
                            {
                                int spread = (int)(appearance.Shadow.Blur * scaleXRatio);
                                var shadowColor = appearance.Shadow.Color.ToColor(e.DrawingTheme);
                                // Opacity is a percentage. The colour's own alpha moves into the
                                // blend alpha, and the colour is then made opaque. For example, A
                                // = 200 at 50% opacity gives 100.
                                byte shadowAlpha = (byte)(shadowColor.A * (pictureLayer.Opacity / 100f));
                                shadowColor = Color.FromArgb(255, shadowColor);
                                float scaleInput = appearance.Shadow.Size;
                                // A size of 0 is treated as 100, so the scale is Size / 100. For
                                // example, 120 gives a shadow 1.2 times the picture, and 0 or 100
                                // gives 1.
                                float scale = 1 + ((scaleInput == 0 ? 100 : scaleInput) - 100) / 100;
                                var physicalSpreadDimensions = new PointF(appearance.Shadow.Distance * scaleXRatio, 0);
                                var origin = new PointF(0, 0);
                                physicalSpreadDimensions = ImagingHelper.RotatePoint(physicalSpreadDimensions, origin,
                                    -appearance.Shadow.Angle - GetParentRotation());
                                // This is the growth of the scaled shadow. The anchor offsets
                                // below subtract part of it so that the chosen edge or corner
                                // stays in place. The default arm keeps the top-left corner fixed.
                                // For example, width 200 at scale 1.2 gives extraWidth = 40, so a
                                // right anchor shifts by −20.
                                float extraWidth = physicalBufferRectangle.Width * (scale - 1);
                                float extraHeight = physicalBufferRectangle.Height * (scale - 1);
                                ShadowAnchor anchor = appearance.Shadow.Anchor;
                                PointF anchorOffset = anchor switch
                                {
                                    ShadowAnchor.BottomLeft => new PointF(extraWidth / 2, extraHeight / 2 - extraHeight),
                                    ShadowAnchor.Bottom => new PointF(extraWidth / 2 - extraWidth / 2, extraHeight / 2 - extraHeight),
                                    ShadowAnchor.BottomRight => new PointF(extraWidth / 2 - extraWidth, extraHeight / 2 - extraHeight),
                                    ShadowAnchor.Left => new PointF(extraWidth / 2, extraHeight / 2 - extraHeight / 2),
                                    ShadowAnchor.Center => new PointF(extraWidth / 2 - extraWidth / 2, extraHeight / 2 - extraHeight / 2),
                                    ShadowAnchor.Right => new PointF(extraWidth / 2 - extraWidth, extraHeight / 2 - extraHeight / 2),
                                    ShadowAnchor.Top => new PointF(extraWidth / 2 - extraWidth / 2, extraHeight / 2),
                                    ShadowAnchor.TopRight => new PointF(extraWidth / 2 - extraWidth, extraHeight / 2),
                                    _ => new PointF(extraWidth / 2, extraHeight / 2)
                                };
                                // The anchor offset is computed unrotated and is then turned with
                                // the picture, and with its parents unless their rotation is
                                // already in the angle.
                                anchorOffset = ImagingHelper.RotatePoint(anchorOffset, origin, -angle - GetExtraParentRotation());
                                physicalSpreadDimensions.X += anchorOffset.X;
                                physicalSpreadDimensions.Y += anchorOffset.Y;
                                DrawColorBlurredBuffer(e.Bits, physicalShapeRectangle, scale, physicalSpreadDimensions, spread,
                                    ippMask, buffer, shadowAlpha, shadowColor);
                            }

                            if (appearance.GlowType != GlowType.None && !selected)
                            {
                                int spread = (int)(appearance.GlowSpread * scaleXRatio);
                                var glowColor = appearance.GlowColor.ToColor(e.DrawingTheme);
                                DrawColorBlurredBuffer(e.Bits, physicalShapeRectangle, 1, Point.Empty, spread, ippMask,
                                    buffer, 0xff, glowColor);
                            }

                            buffer.Blend(ptr, bounds.Width * 4, clippedDestinationRectangle.Size, clippedShapeRectangle,
                                IppiAlphaType.OverPremul, ippMask, ippRoi);

                            // Reflection stuff
                            if (appearance.ReflectionType != ReflectionType.None &&
                                !pictureLayer.Shape.HasRotatedParent && !selected)
                            {
                                var reflection = ReflectionAttribute.GetReflection(appearance.ReflectionType);
                                int reflectionSpreadAdjustment =
                                    Math.Min(pictureLayer.GetReflectionOffset(angle) -
                                             pictureLayer.GetReflectionOffset(180 - angle), 0);
                                // The gap is in item units scaled to pixels. The
                                // rotation-dependent adjustment can only reduce it.
                                int spreadOffset = (int)(scaleYRatio * (reflection.Offset + reflectionSpreadAdjustment * 2));
                                buffer.Mirror(IppiAxis.ippAxsHorizontal);
                                // The reflection sits below the picture, which is above in flipped
                                // rows. The +1 overlaps one pixel.
                                physicalShapeRectangle.Offset(0, -physicalShapeRectangle.Height - spreadOffset + 1);
                                physicalBufferRectangle.Offset(0, -physicalBufferRectangle.Height - spreadOffset + 1);
                                bufferBounds.Offset(0, -bufferBounds.Height - spreadOffset + 1);
                                clippedDestinationRectangle = ClipRectangleToSurface(bounds, physicalShapeRectangle,
                                    out clippedShapeRectangle);
                                BitmapPrimitive iBuffer2;
                                using (var reflectionBitmap = new Bitmap(physicalBufferRectangle.Width,
                                           physicalBufferRectangle.Height,
                                           System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                                {
                                    using (var graphics = Graphics.FromImage(reflectionBitmap))
                                    {
                                        var contextBounds2 = Rectangle.Ceiling(itemBounds.NormalizeRectangle());
                                        var bounds2 = new Rectangle(contextBounds2.Left, contextBounds2.Top,
                                            (int)(physicalBufferRectangle.Width / scaleXRatio),
                                            (int)(physicalBufferRectangle.Height / scaleYRatio)
                                        );
                                        using (
                                            var brush = new LinearGradientBrush(bounds2,
                                                Color.FromArgb(128, Color.White),
                                                Color.FromArgb(0, Color.White),
                                                -90 - angle))
                                        {
                                            brush.InterpolationColors = AppearancePainter.GetReflectionColorBlend(reflection.Spread);
                                            graphics.TranslateTransform(-bounds2.Left, -bounds2.Top);
                                            // The negative Y scale flips the gradient to match the
                                            // mirrored buffer. The translation brings it back into
                                            // the bitmap.
                                            graphics.ScaleTransform(scaleXRatio, -scaleYRatio,
                                                MatrixOrder.Append);
                                            graphics.TranslateTransform(0, physicalBufferRectangle.Height, MatrixOrder.Append);
                                            if (hasMask)
                                                graphics.FillPath(brush, maskPath);
                                            else
                                                graphics.FillRectangle(brush, bounds2);
                                        }

                                        iBuffer2 = BitmapPrimitive.FromBitmap(reflectionBitmap);
                                        iBuffer2.Mirror(IppiAxis.ippAxsHorizontal);
                                        // The gradient is rotated opposite to the picture, because
                                        // the reflection itself is mirrored.
                                        RotateBufferAndBounds(transform, center, bounds.Height, -angle, ref iBuffer2,
                                            ref bufferBounds);
                                    }
                                }

                                using (iBuffer2)
                                {
                                    ptr = (byte*)e.Bits.Buffer + 4 * (bounds.Width * clippedDestinationRectangle.Top + clippedDestinationRectangle.Left);
                                    buffer.Blend(ptr, bounds.Width * 4, clippedDestinationRectangle.Size,
                                        clippedShapeRectangle,
                                        pictureLayer.ColorKey.IsEmpty ? IppiAlphaType.OverPremul : IppiAlphaType.Over, iBuffer2,
                                        clippedShapeRectangle);
                                }
                            }
                        }
                    }
                }

                return virtualPictureRect;
            }
        }
        finally
        {
            // RotateBufferAndBounds can replace the buffer, disposing the old one. This call
            // disposes whichever buffer is current.
            buffer?.Dispose();
            mat?.Dispose();
        }
    }

    private static unsafe void DrawColorBlurredBuffer(BitmapPrimitive destination, Rectangle logicalDestination, float scale,
        PointF offset, int spread, BitmapPrimitive ippMask, BitmapPrimitive buffer, byte alpha, Color color)
    {
        // Each side grows by half the scale growth, so the blurred copy stays centred. For
        // example, width 200 at scale 1.2 inflates by 20 on each side. Offset and spread are
        // applied after this.
        logicalDestination.Inflate((int)(logicalDestination.Width * (scale - 1) / 2f),
            (int)(logicalDestination.Height * (scale - 1) / 2f));
        logicalDestination.Offset(Point.Round(offset));
        logicalDestination.Inflate(spread, spread);
        var rectangle = ClipRectangleToSurface(destination.Roi, logicalDestination,
            out var clippedSourceRectangle);
        var physicalClippedRectangle = buffer.Roi;
        physicalClippedRectangle.Size =
            Size.Round(new SizeF(physicalClippedRectangle.Width * scale, physicalClippedRectangle.Height * scale));
        // The mask gets a margin of spread pixels on every side, so the box blur has room to fade
        // out instead of being cut at the edge.
        var physicalClippedSize = new Size(physicalClippedRectangle.Width + spread * 2,
            physicalClippedRectangle.Height + spread * 2);
        using (var shapeMask = BitmapPrimitive.FromRoi(new Rectangle(Point.Empty, physicalClippedSize)))
        using (var softEdgeMask = BitmapPrimitive.FromRoi(new Rectangle(Point.Empty, physicalClippedSize)))
        {
            shapeMask.Clear();
            var shapeMaskRectangle = physicalClippedRectangle;
            shapeMaskRectangle.Offset(spread, spread);
            if (ippMask != null)
            {
                softEdgeMask.Clear();
                if (physicalClippedRectangle.Size.Equals(ippMask.Roi.Size))
                {
                    ippMask.Copy(softEdgeMask, shapeMaskRectangle, ippMask.Roi);
                }
                else
                {
                    using (var resized = ippMask.Resize(physicalClippedRectangle.Size))
                    {
                        resized.Copy(softEdgeMask, shapeMaskRectangle, resized.Roi);
                    }
                }
            }

            if (physicalClippedRectangle.Size.Equals(buffer.Roi.Size))
            {
                // The start pointer skips spread rows and spread columns, which places the picture
                // inside that blur margin.
                buffer.Blend((byte*)shapeMask.Buffer + 4 * (shapeMask.Roi.Width * spread + spread),
                    shapeMask.Roi.Width * 4, buffer.Roi.Size, buffer.Roi, IppiAlphaType.Over,
                    ippMask != null ? softEdgeMask : null, shapeMaskRectangle);
            }
            else
            {
                using (var resized = buffer.Resize(physicalClippedRectangle.Size))
                {
                    resized.Blend((byte*)shapeMask.Buffer + 4 * (shapeMask.Roi.Width * spread + spread),
                        shapeMask.Roi.Width * 4, resized.Roi.Size, resized.Roi, IppiAlphaType.Over,
                        ippMask != null ? softEdgeMask : null, shapeMaskRectangle);
                }
            }

            // The order matters. Colours become black with alpha kept, the shape is blurred, alpha
            // is scaled, and only then is the final colour applied. Colouring after the blur keeps
            // the hue even across the fade.
            shapeMask.ReplaceColorKeepAlpha(Color.Black);
            shapeMask.FilterBoxBlur(spread);
            shapeMask.AlphaPremul(alpha);
            shapeMask.ReplaceColorKeepAlpha(color);
            byte* ptr = (byte*)destination.Buffer + 4 * (destination.Roi.Width * rectangle.Top + rectangle.Left);
            shapeMask.Blend(ptr, destination.Roi.Width * 4, rectangle.Size, clippedSourceRectangle, IppiAlphaType.Over);
        }
    }

    /// <summary>
    /// The surface is moved to the origin, so the result is in surface-local pixels. The out
    /// rectangle gives the same area relative to the destination's own top-left. With no overlap,
    /// both are empty in size.
    /// </summary>
    private static Rectangle ClipRectangleToSurface(Rectangle surfaceRectangle, Rectangle destinationRectangle,
        out Rectangle clippedSourceRectangle)
    {
        surfaceRectangle.Offset(-surfaceRectangle.X, -surfaceRectangle.Y);
        var clippedDestinationRectangle = Rectangle.Intersect(destinationRectangle, surfaceRectangle);
        clippedSourceRectangle = new(clippedDestinationRectangle.Left - destinationRectangle.Left,
            clippedDestinationRectangle.Top - destinationRectangle.Top, clippedDestinationRectangle.Width,
            clippedDestinationRectangle.Height);
        return clippedDestinationRectangle;
    }

    private void RotateBufferAndBounds(Matrix transform, PointF centerPoint, int destHeight, float shapeAngle,
        ref BitmapPrimitive buffer, ref RectangleF bounds)
    {
        if (!FloatingPointHelper.Equal(shapeAngle, 0, 0.00001))
        {
            // The old buffer is disposed once rotated. The caller's reference is replaced by the
            // new buffer, which the caller then owns.
            using (var tmpBuffer = buffer)
                buffer = tmpBuffer.RotateAt(shapeAngle, centerPoint);
            // Rotation can enlarge the buffer. The bounds keep their centre and take the new size.
            bounds = new RectangleF(bounds.Left + (bounds.Width - buffer.Roi.Width) / 2f,
                bounds.Top + (bounds.Height - buffer.Roi.Height) / 2f, buffer.Roi.Width, buffer.Roi.Height);
        }

        for (var layer = pictureLayer.GetParent(); layer != null; layer = layer.GetParent())
        {
            float rotation = layer.DrawRotation;
            if (!FloatingPointHelper.Equal(rotation, 0, 0.00001))
            {
                // When the parent rotation is already in the angle, the buffer is not turned
                // again, but it is still moved around the parent's centre.
                float angle = pictureLayer.ParentRotationIncludedInAngle ? 0 : rotation;
                using (var tmpBuffer = buffer)
                    buffer = tmpBuffer.RotateAt(angle, centerPoint);
                var loc = ImagingHelper.CenterPt(layer.DrawLocation.Transform(transform));
                // Y is flipped to match the buffer's row order.
                loc.Y = destHeight - loc.Y;
                var ptRot = ImagingHelper.RotatePoint(bounds.Center(), loc, -rotation);
                bounds = new RectangleF(ptRot.X - buffer.Roi.Width / 2f, ptRot.Y - buffer.Roi.Height / 2f,
                    buffer.Roi.Width, buffer.Roi.Height);
            }
        }
    }

    /// <summary>
    /// Parent rotation is added only when it is not already part of the angle.
    /// </summary>
    private float GetExtraParentRotation()
    {
        if (pictureLayer.ParentRotationIncludedInAngle)
            return 0;
        return GetParentRotation();
    }

    /// <summary>
    /// This sums the draw rotations of all ancestors. Rotations within 0.00001 of zero are skipped.
    /// </summary>
    private float GetParentRotation()
    {
        float parentRotation = 0;
        for (var layer = pictureLayer.GetParent(); layer != null; layer = layer.GetParent())
        {
            float rotation = layer.DrawRotation;
            if (!FloatingPointHelper.Equal(rotation, 0, 0.00001))
            {
                parentRotation += rotation;
            }
        }

        return parentRotation;
    }
}
