/*
 * Draws text-layout output onto a GDI device context through a Direct2D device-context render
 * target. The constructor binds the HDC to the supplied render target and opens a draw session,
 * and Dispose closes it with EndDraw and resets the transform to identity, so all painting must
 * happen between construction and disposal. Each paint call creates its own brushes, geometries
 * and stroke styles and disposes them before returning, and state changes such as antialias mode
 * are made inside DrawingStateSaver scopes. Transform composes matrices onto the target's current
 * transform, and several methods apply a temporary translation and then undo it with the inverted
 * matrix. Clip and Unclip push and pop a geometric layer built from the optional clip bounds.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Zaldaren.Model.Text;

namespace Zaldaren.Text.Platform.DirectWrite
{
    using RawMatrix3x2 = SharpDX.Mathematics.Interop.RawMatrix3x2;
    using RawRectangle = SharpDX.Mathematics.Interop.RawRectangle;
    using Matrix3x2 = SharpDX.Matrix3x2;

    internal class HdcRenderSurface
        : IRenderSurface, IDisposable
    {
        /// <summary>
        /// Shared with the caller and used by every method; Dispose ends drawing on it and resets
        /// its transform but does not dispose it.
        /// </summary>
        private readonly DeviceContextRenderTarget deviceContextRenderTarget;
        /// <summary>
        /// When null, Clip and Unclip do nothing. Unclip sets it back to null, so a second Unclip,
        /// or a later Clip, is a no-op.
        /// </summary>
        private RectangleF? clipBounds;
        /// <summary>
        /// Created by Clip and disposed by Unclip or Dispose.
        /// </summary>
        private SharpDX.Direct2D1.Layer layer;

        public HdcRenderSurface(IntPtr hdcIntPtr, DeviceContextRenderTarget threadRenderTarget,
            Rectangle bounds, Rectangle? clipBounds)
        {
            this.deviceContextRenderTarget = threadRenderTarget;
            // The Rectangle is widened to RectangleF by implicit conversion.
            this.clipBounds = clipBounds.HasValue ? clipBounds.Value : (RectangleF?)null;
            // The HDC must be bound before BeginDraw; bounds selects the area of the device
            // context that the target draws into.
            this.deviceContextRenderTarget.BindDeviceContext(hdcIntPtr, bounds.ToRawRectangle());
            this.deviceContextRenderTarget.BeginDraw();
            // These become the defaults for the session; individual paint methods switch to
            // per-primitive antialiasing only inside saved-state scopes.
            this.deviceContextRenderTarget.AntialiasMode = SharpDX.Direct2D1.AntialiasMode.Aliased;
            this.deviceContextRenderTarget.TextAntialiasMode = SharpDX.Direct2D1.TextAntialiasMode.Grayscale;
        }

        public virtual void Dispose()
        {
            this.layer?.Dispose();
            this.deviceContextRenderTarget.EndDraw();
            // Transform multiplies onto the existing matrix, so resetting it here keeps leftover
            // offsets from carrying into the next use of the same target.
            this.deviceContextRenderTarget.Transform = SharpDX.Matrix3x2.Identity;
        }

        public void PaintBackground(PositionedBlock block, SizeF offset)
        {
            // Positioned blocks get no background on this surface.
            return;
        }

        public void PaintText(PositionedBlock block, float scale, SizeF offset, bool shadow)
        {
            // Passes this surface along so that the block's drawing reaches the render target
            // through this class.
            block.Block.Draw(this, scale, offset.Width, offset.Height, shadow);
        }

        public void Transform(System.Drawing.Drawing2D.Matrix matrix)
        {
            if (matrix != null)
            {
                // Elements holds m11, m12, m21, m22, dx, dy, matching the Matrix3x2 constructor.
                // With row vectors the new matrix is applied before the current one: if the
                // current transform translates by (10,0) and the new one scales by 2, the point
                // (1,0) becomes (2,0) and then (12,0).
                this.deviceContextRenderTarget.Transform =
                    Matrix3x2.Multiply(
                        new Matrix3x2(
                            matrix.Elements[0],
                            matrix.Elements[1],
                            matrix.Elements[2],
                            matrix.Elements[3],
                            matrix.Elements[4],
                            matrix.Elements[5]),
                        this.deviceContextRenderTarget.Transform);
            }
        }

        public void PaintInvertRectangle(RectangleF caretLayout)
        {
            // An offscreen target the size of the caret rectangle, used only as the source bitmap
            // for the inversion.
            using (
                var invertRenderTarget = new SharpDX.Direct2D1.BitmapRenderTarget(this.deviceContextRenderTarget,
                    SharpDX.Direct2D1.CompatibleRenderTargetOptions.GdiCompatible, new SharpDX.Size2F((float) caretLayout.Width,
                        (float) caretLayout.Height)))
            {
                invertRenderTarget.BeginDraw();
                // Fills it with opaque white.
                invertRenderTarget.Clear(new SharpDX.Mathematics.Interop.RawColor4(1, 1, 1, 1));
                invertRenderTarget.EndDraw();

                using (var bitmap = invertRenderTarget.Bitmap)
                {
                    // MaskInvert composites the white bitmap by inverting the destination pixels
                    // under the caret, so a second paint at the same place restores them.
                    this.deviceContextRenderTarget.DrawImage(bitmap,
                        new SharpDX.Mathematics.Interop.RawVector2(caretLayout.X, caretLayout.Y),
                        new SharpDX.Mathematics.Interop.RawRectangleF(0, 0, caretLayout.Width, caretLayout.Height),
                        SharpDX.Direct2D1.CompositeMode.MaskInvert);
                }
            }
        }

        public void PaintBackground(System.Drawing.Color fillColor, RectangleF rectangle)
        {
            this.PaintRectangle(fillColor, rectangle);
        }

        public void PaintBoxedRectangle(RectangleF rectangle, Color backColor, Color borderColor, BoxedStyle style,
            bool mergePrevious, bool mergeNext)
        {
            // Nothing is drawn unless both colors are set.
            if (backColor.IsEmpty || borderColor.IsEmpty) return;

            using (new DrawingStateSaver(this.deviceContextRenderTarget))
            {
                using (var backBrush = new SharpDX.Direct2D1.SolidColorBrush(this.deviceContextRenderTarget,
                    backColor.ToRawColor4()))
                {
                    using (var borderBrush = new SharpDX.Direct2D1.SolidColorBrush(this.deviceContextRenderTarget,
                        borderColor.ToRawColor4()))
                    {
                        // Draws the merged boxed region to the left or right, if required.
                        void PaintMergedArea(float left, float right)
                        {
                            // Fills the strip between the rounded corner and the straight edge,
                            // then redraws that vertical edge in the background color so the box
                            // joins its neighbour without a visible side border.
                            this.deviceContextRenderTarget.FillRectangle(
                                new SharpDX.Mathematics.Interop.RawRectangleF(left, rectangle.Top, right, rectangle.Bottom), backBrush);
                            this.deviceContextRenderTarget.DrawLine(new SharpDX.Mathematics.Interop.RawVector2(left, rectangle.Top), new SharpDX.Mathematics.Interop.RawVector2(left, rectangle.Bottom), backBrush);

                            // Draw the top and bottom borders across the merged region
                            this.deviceContextRenderTarget.DrawLine(new SharpDX.Mathematics.Interop.RawVector2(left - 1, rectangle.Top), new SharpDX.Mathematics.Interop.RawVector2(right, rectangle.Top), borderBrush);
                            this.deviceContextRenderTarget.DrawLine(new SharpDX.Mathematics.Interop.RawVector2(left - 1, rectangle.Bottom), new SharpDX.Mathematics.Interop.RawVector2(right, rectangle.Bottom), borderBrush);
                        }

                        // Per-primitive antialiasing smooths the rounded corners; the state saver
                        // scope limits the change to this method.
                        this.deviceContextRenderTarget.AntialiasMode = SharpDX.Direct2D1.AntialiasMode.PerPrimitive;
                        var rectangle1 = new SharpDX.Direct2D1.RoundedRectangle()
                        {
                            Rect = rectangle.ToRawRectangleF(),
                            RadiusX = 2,
                            RadiusY = 2
                        };

                        // Dashed when the Dash flag is set, otherwise solid.
                        var strokeStyleProperties = new SharpDX.Direct2D1.StrokeStyleProperties()
                        {
                            DashStyle =
                                style.HasFlag(BoxedStyle.Dash)
                                    ? SharpDX.Direct2D1.DashStyle.Dash
                                    : SharpDX.Direct2D1.DashStyle.Solid
                        };

                        using (var factory = this.deviceContextRenderTarget.Factory)
                        using (var elementStrokeStyle = new SharpDX.Direct2D1.StrokeStyle(factory, strokeStyleProperties))
                        {
                            this.deviceContextRenderTarget.FillRoundedRectangle(rectangle1, backBrush);
                            // Border is drawn after the fill so the fill does not cover it.
                            this.deviceContextRenderTarget.DrawRoundedRectangle(rectangle1, borderBrush, 1, elementStrokeStyle);
                            
                            // For a rectangle whose left edge is 10, the merged strip runs from 10
                            // to 12, covering the corner rounded with radius 2.
                            if (mergePrevious) PaintMergedArea(rectangle.Left, rectangle.Left + rectangle1.RadiusX);
                            if (mergeNext) PaintMergedArea(rectangle.Right - rectangle1.RadiusX, rectangle.Right);
                        }
                    }
                }
            }
        }

        public void PaintSelection(System.Drawing.Color fillColor, RectangleF rectangle)
        {
            this.PaintRectangle(fillColor, rectangle);
        }

        public void DrawGlyphRun(float baselineOriginX, float baselineOriginY, GlyphRun glyphRun,
            SharpDX.DirectWrite.GlyphRunDescription glyphRunDescription, Color color, string gdiFontName, string underlineId)
        {
            // Right-to-left runs are drawn from their right edge, so the origin moves by the run
            // width: an origin of 50 with width 30 becomes 80.
            baselineOriginX += glyphRun.BidiLevel.IsRightToLeft() ? glyphRun.RunWidth : 0;

            using (var colorBrush = new SharpDX.Direct2D1.SolidColorBrush(this.deviceContextRenderTarget, color.ToRawColor4()))
            {
                this.deviceContextRenderTarget.DrawGlyphRun(new SharpDX.Mathematics.Interop.RawVector2(baselineOriginX, baselineOriginY), glyphRun.RawGlyphRun, colorBrush, SharpDX.Direct2D1.MeasuringMode.Natural);
            }
        }

        public void DrawUnderline(float baselineOriginX, float baselineOriginY, ref SharpDX.DirectWrite.Underline underline, Color color, float scale, string id)
        {
            // The underline offset is measured from the baseline, so the rectangle starts at the
            // baseline plus that offset.
            var rect = new RectangleF(baselineOriginX, baselineOriginY + underline.Offset, underline.Width, underline.Thickness);
            DrawMinHeightRectangle(rect, color, scale);
        }

        public void DrawStrikethrough(float baselineOriginX, float baselineOriginY, ref SharpDX.DirectWrite.Strikethrough strikethrough, Color color, float scale)
        {
            var rect = new RectangleF(baselineOriginX, baselineOriginY + strikethrough.Offset, strikethrough.Width, strikethrough.Thickness);
            DrawMinHeightRectangle(rect, color, scale);
        }

        public void PaintWavyLine(System.Drawing.Color color, SizeF offset, SizeF runOffset, float scale, float runWidth, float runHeight)
        {
            using (var brush = new SharpDX.Direct2D1.SolidColorBrush(this.deviceContextRenderTarget, color.ToRawColor4()))
            {
                using (var matrix = new System.Drawing.Drawing2D.Matrix())
                {
                    matrix.Translate(offset.Width, offset.Height);
                    Transform(matrix);

                    using (var factory = this.deviceContextRenderTarget.Factory)
                    {
                        using (var geometry = new SharpDX.Direct2D1.PathGeometry(factory))
                        {
                            using (var geometrySink = geometry.Open())
                            {
                                // Coordinates are divided by scale so the wave keeps a fixed
                                // height of 2 units after scaling; it starts 2 units above
                                // runHeight.
                                geometrySink.BeginFigure(new SharpDX.Mathematics.Interop.RawVector2(0, runHeight - (2.0f / scale)), SharpDX.Direct2D1.FigureBegin.Hollow);
                                // Steps 4 scaled units at a time, adding one upper and one lower
                                // point per step. With runWidth 10 and scale 2, i takes 0, 4, 8,
                                // 12, 16 and 20, which gives 6 peaks and troughs.
                                for (var i = 0; i <= runWidth * scale; i += 4)
                                {
                                    geometrySink.AddLine(new SharpDX.Mathematics.Interop.RawVector2(i / scale, runHeight - 2.0f / scale));
                                    geometrySink.AddLine(new SharpDX.Mathematics.Interop.RawVector2((i + 2) / scale, runHeight));
                                }
                                geometrySink.EndFigure(SharpDX.Direct2D1.FigureEnd.Open);

                                geometrySink.Close();

                                using (new DrawingStateSaver(this.deviceContextRenderTarget))
                                {
                                    this.deviceContextRenderTarget.AntialiasMode = SharpDX.Direct2D1.AntialiasMode.PerPrimitive;
                                    // The stroke width is also divided by scale so it stays at a
                                    // fixed scaled thickness.
                                    this.deviceContextRenderTarget.DrawGeometry(geometry, brush, 0.5f / scale);
                                }
                            }
                        }
                    }

                    // Inverting the translation and composing it again cancels the offset applied
                    // above.
                    matrix.Invert();
                    Transform(matrix);
                }
            }
        }

        public void Clip()
        {
            // Without clip bounds no layer is pushed, which also keeps Unclip from popping one.
            if (!this.clipBounds.HasValue) return;

            using (var factory = this.deviceContextRenderTarget.Factory)
            {
                using (var path = new SharpDX.Direct2D1.PathGeometry(factory))
                {
                    using (var sink = path.Open())
                    {
                        // A closed, filled rectangle traced clockwise from the top-left corner of
                        // the clip bounds.
                        sink.SetFillMode(SharpDX.Direct2D1.FillMode.Winding);
                        sink.BeginFigure(new SharpDX.Mathematics.Interop.RawVector2(this.clipBounds.Value.Left, this.clipBounds.Value.Top),
                            SharpDX.Direct2D1.FigureBegin.Filled);
                        sink.AddLine(new SharpDX.Mathematics.Interop.RawVector2(this.clipBounds.Value.Right, this.clipBounds.Value.Top));
                        sink.AddLine(new SharpDX.Mathematics.Interop.RawVector2(this.clipBounds.Value.Right, this.clipBounds.Value.Bottom));
                        sink.AddLine(new SharpDX.Mathematics.Interop.RawVector2(this.clipBounds.Value.Left, this.clipBounds.Value.Bottom));
                        sink.EndFigure(SharpDX.Direct2D1.FigureEnd.Closed);
                        sink.Close();
                    }

                    // Identity mask transform and unbounded content bounds, so only the geometric
                    // mask limits what is drawn.
                    var parameters = new SharpDX.Direct2D1.LayerParameters()
                    {
                        GeometricMask = path,
                        MaskTransform =
                            new SharpDX.Matrix3x2()
                            {
                                M11 = 1,
                                M12 = 0,
                                M21 = 0,
                                M22 = 1,
                                M31 = 0,
                                M32 = 0
                            },
                        ContentBounds = new SharpDX.Mathematics.Interop.RawRectangleF(float.NegativeInfinity, float.NegativeInfinity, float.PositiveInfinity, float.PositiveInfinity),
                        LayerOptions = SharpDX.Direct2D1.LayerOptions.InitializeForCleartype,
                        Opacity = 1,
                        MaskAntialiasMode = SharpDX.Direct2D1.AntialiasMode.PerPrimitive,
                    };

                    // The layer is kept in a field so Unclip or Dispose can release it after
                    // PopLayer.
                    this.layer = new SharpDX.Direct2D1.Layer(this.deviceContextRenderTarget, new SharpDX.Size2F(1000, 1000));
                    this.deviceContextRenderTarget.PushLayer(ref parameters, this.layer);
                }
            }
        }

        public void Unclip()
        {
            if (this.clipBounds.HasValue)
            {
                // Pops the layer pushed by Clip; this relies on Clip having been called first.
                this.deviceContextRenderTarget.PopLayer();
                this.layer?.Dispose();
                this.layer = null;
                this.clipBounds = null;
            }
        }

        private void PaintRectangle(System.Drawing.Color fillColor, RectangleF rectangle)
        {
            // Opaque colors are filled directly without changing any state.
            if (fillColor.IsOpaque())
            {
                using (var fillBrush = new SharpDX.Direct2D1.SolidColorBrush(this.deviceContextRenderTarget, fillColor.ToRawColor4()))
                {
                    this.deviceContextRenderTarget.FillRectangle(rectangle.ToRawRectangleF(), fillBrush);
                }
            }
            else if (fillColor.A > 0)
            {
                using (new DrawingStateSaver(this.deviceContextRenderTarget))
                {
                    // Maps alpha from 0 to 255 onto 0 to 100 using integer math: 255 gives 100 and
                    // 128 gives 50. Fully transparent colors were skipped by the check above.
                    var colorWithAlpha = Color.FromArgb(
                        100 * fillColor.A / 255, fillColor.R, fillColor.G, fillColor.B);
                    using (var fillBrush = new SharpDX.Direct2D1.SolidColorBrush(this.deviceContextRenderTarget, colorWithAlpha.ToRawColor4()))
                    {
                        using (var dc = this.deviceContextRenderTarget.TryQueryDeviceContext())
                        {
                            // Source-over blending makes the translucent fill mix with what is
                            // already drawn.
                            dc.PrimitiveBlend = SharpDX.Direct2D1.PrimitiveBlend.SourceOver;
                            this.deviceContextRenderTarget.FillRectangle(rectangle.ToRawRectangleF(), fillBrush);
                        }
                    }
                }
            }
        }

        private void DrawMinHeightRectangle(RectangleF bounds, Color color, float scale)
        {
            using (var colorBrush = new SharpDX.Direct2D1.SolidColorBrush(this.deviceContextRenderTarget, color.ToRawColor4()))
            {
                using (new DrawingStateSaver(this.deviceContextRenderTarget))
                {
                    using (var matrix = new System.Drawing.Drawing2D.Matrix())
                    {
                        // The translation moves the origin to the rectangle, and the vertical
                        // scale of 1 divided by scale lets heights below be given in scaled units.
                        matrix.Translate(bounds.X, bounds.Y);
                        matrix.Scale(1f, 1f / scale);
                        Transform(matrix);

                        this.deviceContextRenderTarget.AntialiasMode = SharpDX.Direct2D1.AntialiasMode.Aliased;

                        // Height is the scaled thickness rounded, but at least 1. With thickness
                        // 0.2 and scale 1.5, 0.3 rounds to 0 and is raised to 1, so thin lines
                        // never disappear.
                        this.deviceContextRenderTarget.FillRectangle(new SharpDX.Mathematics.Interop.RawRectangleF(0, 0, bounds.Width, Math.Max(1f, (float)Math.Round(bounds.Height * scale))), colorBrush);

                        // Composing the inverse undoes the translation and scale before the saved
                        // state is restored.
                        matrix.Invert();
                        Transform(matrix);
                    }
                }
            }
        }
    }
}
