/*
 * Applies an appearance's shadow, glow, reflection, fill, inner stroke, line and circle-bevel 3D
 * look in two ways. The Set* methods write drawing commands into a bwVectorData, and the Paint
 * methods draw straight onto a GDI+ Graphics. SetAppearance first fixes the vector bounds, then
 * adds shadow, glow and reflection, then fill, inner stroke and line, each gated by its
 * AppearanceDrawState flag; the Mask flag skips the effects and the inner stroke and gives the
 * line a transparent black color. Paint wraps the event args with the appearance's color scheme
 * and draws fill, then line, then the bevel. Set3DFormat and Paint3DFormat draw the same gray
 * bevel passes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.DataModel.Design.Appearance;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.DataModel.Appearance.Graphics;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Player;
using Zaldaren.Undo;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel
{
    using Zaldaren.DataModel;

    public abstract partial class Appearance<TModel> : ModelDisposableItem<TModel>, IAppearance where TModel : AppearanceModel, new()
    {
        /// <summary>
        /// Convenience overload that passes r as both the paint rectangle and the item bounds.
        /// </summary>
        public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, GraphicsPath path, float rotation,
            AppearanceDrawState state, bool rotateWithShape, Matrix transform = null)
        {
            Paint(e, graphics, r, path, rotation, state, rotateWithShape, r, transform);
        }

        /// <summary>
        /// Writes a shadow into v: inner shadows become a shape shadow, perspective presets go
        /// through ShadowPublisher, and all others become a plain shadow whose distance and angle
        /// may be reworked for size and anchor. Nothing is written when the shadow is hidden or the
        /// callback lacks the needed effect.
        /// </summary>
        public void SetShadow(bwVectorData v, DrawingTheme drawingTheme, RectangleF bounds, float rotation = 0, float strokeWidth = 1)
        {
            ThemeColorScheme scheme = drawingTheme.ThemeColorScheme;
            // An explicit scheme override, or a theme with no scheme, makes the appearance's own
            // ColorScheme win over the theme's.
            if (ColorSchemeOverride != ThemeColorScheme.None || scheme == ThemeColorScheme.None)
            {
                scheme = ColorScheme;
            }

            if (Shadow.Visible && Callback.SupportsEffect(VisualEffect.Shadow))
            {
                Color colorShadow = Shadow.Color.ToColor(drawingTheme.ThemeColors, scheme);
                int shColor = colorShadow.ToRgb();

                float shAngle = Shadow.Angle;
                bool inner = Shadow.Inner;
                // An unsupported inner or perspective shadow is dropped entirely, not drawn as a
                // plain outer shadow.
                if (inner && !Callback.SupportsEffect(VisualEffect.InnerShadow))
                {
                    return;
                }

                bool isPerspective = Shadow.PresetGroup == ShadowPresetGroup.Perspective;
                if (isPerspective && !Callback.SupportsEffect(VisualEffect.PerspectiveShadow))
                {
                    return;
                }

                // An inner shadow is cast the opposite way, so an angle of 45 becomes 225 before
                // normalizing.
                if (inner)
                {
                    shAngle += 180;
                }

                shAngle = ImagingHelper.NormalizeAngle(shAngle);

                float shDist = Shadow.Distance;
                // The blur is rounded to whole units and used for both the horizontal and vertical
                // blur, e.g. 3.6 becomes 4.
                int shBlur = (int)Math.Round(Shadow.Blur);

                if (inner)
                {
                    // Opacity goes in as a 0–100 percent from the color's alpha: A = 128 gives
                    // 128/255*100 = 50.2, truncated to 50.
                    v.CreateShapeShadow(shDist, shAngle,
                        shColor, (int)(100 * ((float)colorShadow.A / 255)), shBlur, shBlur, 1, 1, inner);
                }
                else
                {
                    ShadowAnchor anchor = Shadow.Anchor;
                    // Size is a percent, so 100 gives a scale of 1 and 120 gives 1.2.
                    float scaleSize = Shadow.Size / 100;
                    // Only a resized shadow with a non-middle anchor needs its offset reworked;
                    // otherwise the stored distance and angle are used as they are.
                    if (!FloatingPointHelper.Equal(scaleSize, 1) && anchor != ShadowAnchor.Middle)
                    {
                        float width = Math.Abs(bounds.Width);
                        float height = Math.Abs(bounds.Height);

                        // Half the growth on each axis: bounds of 100 x 50 at scale 1.2 give x =
                        // 10 and y = 5, and at scale 0.8 the values turn negative and the shift
                        // reverses.
                        float x = width * (scaleSize - 1) / 2;
                        float y = height * (scaleSize - 1) / 2;

                        PointF origin = new Point(0, 0);
                        // Turns the polar offset (distance, angle) into a point, so the anchor
                        // shift can be added as plain x/y.
                        PointF pAdj = ImagingHelper.RotatePoint(new PointF(shDist, 0), origin, shAngle);
                        // Each anchor shifts the offset by the half growth on the axes it names,
                        // with the sign set by the side; Middle never reaches here and has no
                        // case.
                        switch (anchor)
                        {
                            case ShadowAnchor.BottomLeft:
                                pAdj.X += x;
                                pAdj.Y += y;
                                break;
                            case ShadowAnchor.Bottom:
                                pAdj.Y += y;
                                break;
                            case ShadowAnchor.BottomRight:
                                pAdj.X -= x;
                                pAdj.Y += y;
                                break;
                            case ShadowAnchor.Left:
                                pAdj.X += x;
                                break;
                            case ShadowAnchor.Right:
                                pAdj.X -= x;
                                break;
                            case ShadowAnchor.TopLeft:
                                pAdj.X += x;
                                pAdj.Y -= y;
                                break;
                            case ShadowAnchor.Top:
                                pAdj.Y -= y;
                                break;
                            case ShadowAnchor.TopRight:
                                pAdj.X -= x;
                                pAdj.Y -= y;
                                break;
                        }

                        // Converts the shifted point back to an angle (with a +90 adjustment to
                        // the angle convention CreateShadow takes) and a non-negative distance.
                        shAngle = ImagingHelper.CalcAngle(pAdj, PointF.Empty) + 90;
                        shDist = Math.Abs(ImagingHelper.Distance(PointF.Empty,
                            pAdj));
                    }

                    // Perspective presets get the full shadow settings, line data, bounds and
                    // colors, plus rotation and stroke width, instead of the distance and angle
                    // worked out above.
                    if (isPerspective)
                    {
                        ShadowPublisher publisher = new ShadowPublisher(Shadow, LineType, LineStyle, Callback.PenAlignment, bounds, drawingTheme.ThemeColors,
                            scheme);
                        publisher.Write(v, rotation, strokeWidth);
                    }
                    else
                    {
                        // The scale is passed even when the anchor step was skipped, so a
                        // middle-anchored resized shadow still grows or shrinks.
                        v.CreateShadow(shDist, shAngle, shColor, (int)(100 * ((float)colorShadow.A / 255)), shBlur,
                            shBlur, 1, 1, inner, scaleSize);
                    }
                }
            }
        }

        /// <summary>
        /// Vector counterpart of Paint3DFormat, drawing the same gray passes in the same colors but
        /// without the Line-flag and four-point rectangle checks.
        /// </summary>
        public void Set3DFormat(bwVectorData v, RectangleF bounds)
        {
            if (HasFormat3D
                && Format3D.BevelTop == BevelType.Circle
                && LineType == LineType.Solid
                && LineStyle.LineWidth > 2)
            {
                RectangleF innerBounds = bounds;
                // we need to double the width of the line because only half is great enough then crop layers
                float lineWidthInPixels = LineWidthInPixels;
                float lineWidth = LineStyle.LineWidth;
                if (PenAlignment == PenAlignment.Outset)
                {
                    lineWidthInPixels *= 2;
                    lineWidth *= 2;
                }

                // Pixels per line-width unit: width 4 at 6 pixels gives 1.5, and doubling both for
                // Outset (8 and 12) keeps 1.5, so only the inflate grows.
                float offset = lineWidthInPixels / lineWidth;
                float padding = offset;
                // Moves the rectangle out to the stroke's outer edge, then trims one unit off the
                // width, as Paint3DFormat does.
                innerBounds.Inflate(lineWidthInPixels / 2, lineWidthInPixels / 2);
                innerBounds.Width -= 1;
                v.EndFill();
                
                v.SetLineStyle(1, Color.FromArgb(231, 231, 231), eLineCapType.square, eLineJoinType.miter);
                v.DrawRectangle(innerBounds);
                padding = 0;
                // This pass uses no padding and starts 2 units below the top edge; the next pass
                // pushes its sides and base out by offset.
                v.CreateShape(true);
                v.SetLineStyle(1, Color.FromArgb(228, 228, 228), eLineCapType.square, eLineJoinType.miter);
                // Top right
                v.DrawLines(new PointF(innerBounds.Left - padding, innerBounds.Top + 2),
                    new PointF(innerBounds.Left - padding, innerBounds.Bottom + padding - offset),
                    new PointF(innerBounds.Right + padding, innerBounds.Bottom + padding - offset),
                    new PointF(innerBounds.Right + padding, innerBounds.Top + 2));

                padding = offset;
                // Top left
                v.CreateShape(true);
                v.SetLineStyle(1, Color.FromArgb(172, 172, 172), eLineCapType.square, eLineJoinType.miter);
                v.DrawLines(new PointF(innerBounds.Left - padding, innerBounds.Top),
                    new PointF(innerBounds.Left - padding, innerBounds.Bottom + padding - offset),
                    new PointF(innerBounds.Right + padding, innerBounds.Bottom + padding - offset),
                    new PointF(innerBounds.Right + padding, innerBounds.Top));

                // Bottom left
                v.CreateShape(true);
                v.SetLineStyle(1, Color.FromArgb(143, 143, 143), eLineCapType.square, eLineJoinType.miter);
                v.DrawLine(new PointF(innerBounds.Left - padding, innerBounds.Bottom + padding),
                    new PointF(innerBounds.Right + padding, innerBounds.Bottom + padding));
            }
        }

        /// <summary>
        /// Writes a reflection whose two opacity values come from a fixed table keyed by the
        /// preset's spread and offset (thresholds 10 and 5).
        /// </summary>
        public void SetReflection(bwVectorData v)
        {
            ReflectionType type = ReflectionType;
            if (type != ReflectionType.None)
            {
                ReflectionAttribute attribute = ReflectionAttribute.GetReflection(type);
                int reflectionAlpha1, reflectionAlpha2;
                // E.g. a Tight preset with offset 7 takes the >= 5 row: 50 and 39.
                if (attribute.Spread == ReflectionSpreadType.Tight)
                {
                    if (attribute.Offset >= 10)
                    {
                        reflectionAlpha1 = 50;
                        reflectionAlpha2 = 40;
                    }
                    else if (attribute.Offset >= 5)
                    {
                        reflectionAlpha1 = 50;
                        reflectionAlpha2 = 39;
                    }
                    else
                    {
                        reflectionAlpha1 = 48;
                        reflectionAlpha2 = 35;
                    }
                }
                else if (attribute.Spread == ReflectionSpreadType.Medium)
                {
                    if (attribute.Offset >= 10)
                    {
                        reflectionAlpha1 = 50;
                        reflectionAlpha2 = 56;
                    }
                    else if (attribute.Offset >= 5)
                    {
                        reflectionAlpha1 = 50;
                        reflectionAlpha2 = 56;
                    }
                    else
                    {
                        reflectionAlpha1 = 50;
                        reflectionAlpha2 = 55;
                    }
                }
                else if (attribute.Spread == ReflectionSpreadType.Wide)
                {
                    if (attribute.Offset >= 10)
                    {
                        reflectionAlpha1 = 50;
                        reflectionAlpha2 = 92;
                    }
                    else if (attribute.Offset >= 5)
                    {
                        reflectionAlpha1 = 50;
                        reflectionAlpha2 = 90;
                    }
                    else
                    {
                        reflectionAlpha1 = 50;
                        reflectionAlpha2 = 90;
                    }
                }
                else
                {
                    // Any spread not listed falls back to the same pair as a Tight preset with
                    // offset below 5.
                    reflectionAlpha1 = 48;
                    reflectionAlpha2 = 35;
                }
                // The first value goes in as its complement, so 50 becomes 100 - 50 = 50 and 48
                // becomes 52.
                v.CreateReflection(attribute.Offset, 0, MaxOpacity, 100 - reflectionAlpha1, 0, reflectionAlpha2);
            }
        }

        /// <summary>
        /// Builds the whole vector appearance for one shape. Order matters: bounds first, then
        /// shadow, glow and reflection, then fill, inner stroke and line.
        /// </summary>
        public void SetAppearance(IPlayerService service, bwVectorShape vectorShape, bwVectorData v, RectangleF r,
            AppearanceDrawState state, RectangleF itemBounds, float rotation, bool forceFill = false)
        {
            DrawingTheme d = vectorShape.DrawingTheme;
            // A mask pass keeps fill and line but skips bounds, effects and the inner stroke.
            bool isMask = (state & AppearanceDrawState.Mask) > 0;
            if (!isMask)
            {
                var bounds = itemBounds.NormalizeRectangle();
                // add stroke weight to bounds
                if (LineType != LineType.None)
                {
                    // Grows the bounds by the part of the stroke outside the shape: none for
                    // Inset, the full width for Outset, half for center. E.g. 6 pixels centered
                    // inflates each side by 3, so the width grows by 6.
                    float strokeWidth = PenAlignment == PenAlignment.Inset
                        ? 0
                        : PenAlignment == PenAlignment.Outset ? LineWidthInPixels : LineWidthInPixels / 2f;
                    bounds.Inflate(strokeWidth, strokeWidth);
                }

                // Bounds are set on v before any shadow, glow or reflection is added.
                v.AdjustBounds(bounds);

                // draw shadow first

                if (((state & AppearanceDrawState.Shadow) != 0) && Shadow.Visible)
                {
                    // Uses the raw item bounds with SetShadow's default rotation 0 and stroke
                    // width 1.
                    SetShadow(v, d, itemBounds);
                }

                if (((state & AppearanceDrawState.Glow) != 0) && GlowType != GlowType.None)
                {
                    ThemeColor glowColor = GlowColor;
                    Color c = glowColor.ToColor(d);
                    int cr = c.ToRgb();
                    int glowSpread = GlowSpread;
                    // Glow is written as a shadow with zero distance and angle, the spread as both
                    // blurs and 2 where plain shadows pass 1.
                    v.CreateShadow(0, 0, cr, (int)(100 * ((float)c.A / 255)), glowSpread, glowSpread, 2, 1);
                }

                if (((state & AppearanceDrawState.Reflection) != 0) && ReflectionType != ReflectionType.None)
                {
                    SetReflection(v);
                }
            }


            // The fill is written after the effects; SetFill checks the same flag again on entry.
            if ((state & AppearanceDrawState.Fill) != 0)
            {
                SetFill(service, vectorShape, v, r, state, itemBounds, rotation, forceFill);
            }

            // The inner stroke sets a round-capped line style of its own width and color; a
            // following Line pass sets the line style again.
            if (!isMask && ((state & AppearanceDrawState.InnerStroke) != 0) && InnerStroke && LineType != LineType.None)
            {
                ThemeColor innerStrokeColor = InnerStrokeColor;
                Color c = innerStrokeColor.ToColor(d);
                int cr = c.ToRgb();
                v.SetLineStyle(InnerStrokeWidth, cr, (int)(100 * ((float)c.A / 255)), eLineCapType.round,
                    eLineJoinType.round);
            }

            if ((state & AppearanceDrawState.Line) != 0)
            {
                // Caps default to round; only Square and Flat map to other vector caps.
                eLineCapType lineCapType = eLineCapType.round;
                if (LineStyle.LineCapType == CapType.Square)
                {
                    lineCapType = eLineCapType.square;
                }
                else if (LineStyle.LineCapType == CapType.Flat)
                {
                    lineCapType = eLineCapType.flat;
                }

                // Joins default to round; Bevel maps to bevel and Square maps to miter.
                eLineJoinType lineJoinType = eLineJoinType.round;
                if (LineStyle.LineJoinType == JoinType.Bevel)
                {
                    lineJoinType = eLineJoinType.bevel;
                }
                else if (LineStyle.LineJoinType == JoinType.Square)
                {
                    lineJoinType = eLineJoinType.miter;
                }

                // A mask always takes this branch, whatever the line type, so its line draws with
                // the width and caps but fully transparent.
                if ((LineType == LineType.Solid) || isMask)
                {
                    // Alpha 0 gives an opacity percent of 0 below.
                    var lineColor = Color.FromArgb(0, Color.Black);
                    if (!isMask)
                    {
                        ThemeColor solidLineColor = SolidLine.Color;
                        lineColor = solidLineColor.ToColor(d);
                    }

                    int lr = lineColor.ToRgb();
                    v.SetLineStyle(LineStyle.DisplayLineWidth, lr, (int)(100 * ((float)lineColor.A / 255)),
                        lineCapType, lineJoinType);
                }
                else if (LineType == LineType.Gradient)
                {
                    // Gradient bounds start from the item bounds and grow by the stroke's outer
                    // part: half for center, the full width for Outset, unchanged for Inset.
                    var lineBounds = itemBounds;
                    int[] colors;
                    int[] alphas;
                    int[] ratios;
                    var lineWidthInPixels = LineWidthInPixels;

                    var lineOffset = PenAlignment;
                    switch (lineOffset)
                    {
                        case PenAlignment.Center:
                            lineBounds.Inflate(lineWidthInPixels / 2, lineWidthInPixels / 2);
                            break;
                        case PenAlignment.Outset:
                            lineBounds.Inflate(lineWidthInPixels, lineWidthInPixels);
                            break;
                    }

                    if (GradientLine.Type == GradientType.Radial)
                    {
                        // Radial gradients swap in the rectangle that GetRadialFillRectangleF
                        // derives from the grown bounds.
                        lineBounds = GradientLine.GetRadialFillRectangleF(v, lineBounds, state, lineBounds, rotation);
                    }

                    GradientLine.GetGradientParams(lineBounds, rotation, d, out Rectangle bounds, out float angle,
                        out colors, out alphas, out ratios);
                    // The line width is truncated to an int, so 2.75 becomes 2. Line types other
                    // than solid and gradient set no line style.
                    v.SetGradientLineStyle((int)LineStyle.LineWidth,
                        GradientLine.Type == GradientType.Radial
                            ? eGradientType.radial
                            : eGradientType.linear, bounds.Left, bounds.Top, bounds.Width, bounds.Height, angle, colors,
                        alphas, ratios, lineCapType, lineJoinType);
                }
            }
        }

        /// <summary>
        /// Writes the fill command that matches FillType; the Transparent case writes nothing
        /// unless forceFill is set, and types not in the switch write nothing.
        /// </summary>
        private void SetFill(IPlayerService service, bwVectorShape vectorShape, bwVectorData v, RectangleF r, AppearanceDrawState state,
            RectangleF itemBounds, float rotation, bool forceFill = false)
        {
            // Returns early without the Fill flag, the same check SetAppearance makes before
            // calling.
            if ((state & AppearanceDrawState.Fill) == 0)
            {
                return;
            }

            // A solid fill with an overlay set goes wholly to SetOverlayFill, which bypasses the
            // shine handling below.
            if (OverlayFillType != FillType.Transparent && FillType == FillType.Solid)
            {
                SetOverlayFill(v, r, state, itemBounds, rotation, vectorShape.DrawingTheme);
                return;
            }

            switch (FillType)
            {
                case FillType.Transparent:
                    // Without forceFill a transparent fill writes no fill command at all.
                    if (forceFill)
                    {
                        v.StartSolidFill(Color.Transparent);
                    }

                    break;
                case FillType.Slide:
                    v.StartSlideBgFill();
                    break;
                case FillType.Solid:
                    Color c = SolidFill.Color.ToColor(vectorShape.DrawingTheme);
                    if (Shine)
                    {
                        // Shine splits the solid color into two shades (amount 0.12) drawn as a
                        // two-band linear gradient.
                        GradientOverlay.GetNormalColors(c, .12f, out Color shineColor1, out Color shineColor2, false);
                        int shine1 = shineColor1.ToRgb();
                        int shAlpha1 = (int)Math.Round(shineColor1.A / 255f * 100);
                        int shine2 = shineColor2.ToRgb();
                        int shAlpha2 = (int)Math.Round(shineColor2.A / 255f * 100);
                        // Places the band edge at the item's vertical middle, measured within r on
                        // a 0–255 scale: r top 0 and height 200 with item top 0 and height 100
                        // gives 50/200*255 = 63.75, rounded to 64.
                        var shRatio = (int)Math.Round((itemBounds.Top + itemBounds.Height / 2 - r.Top) / r.Height * 255f);
                        // Two stops share the ratio, so the color jumps sharply at the middle, and
                        // the last stop returns to the first shade.
                        int[] shColors = { shine1, shine1, shine2, shine1 };
                        int[] shAlphas = { shAlpha1, shAlpha1, shAlpha2, shAlpha1 };
                        int[] shRatios = { 0, shRatio, shRatio, 255 };
                        // The gradient runs at 90 degrees, and a negative item height turns it to
                        // 270.
                        int shAngle = 90;
                        if (itemBounds.Width < 0)
                        {
                            shAngle = 180 - shAngle;
                        }

                        if (itemBounds.Height < 0)
                        {
                            shAngle = 360 - shAngle;
                        }

                        // Gradient bounds are rounded to whole pixels.
                        var b = Rectangle.Round(itemBounds);
                        v.StartGradientFill(eGradientType.linear, b.Left, b.Top, b.Width, b.Height, shAngle, shColors,
                            shAlphas, shRatios);
                    }
                    else
                    {
                        v.StartSolidFill(c);
                    }

                    break;
                case FillType.Gradient:
                    GradientFill.SetFill(v, r, state, itemBounds, rotation, vectorShape.DrawingTheme);
                    break;
                case FillType.Picture:
                    SetPictureFill(service, vectorShape, v, r, state, itemBounds, rotation);
                    break;
                case FillType.Pattern:
                    PatternFill.SetFill(service, vectorShape, v, r, state, itemBounds, rotation);
                    break;
            }
        }

        /// <summary>
        /// Draws the appearance with GDI+: fill, then line, then bevel, all inside a saved graphics
        /// state that is restored even if drawing throws.
        /// </summary>
        public void Paint(PaintLayerEventArgs e, Graphics graphics, RectangleF r, GraphicsPath path, float rotation,
            AppearanceDrawState state, bool rotateWithShape, RectangleF itemBounds, Matrix transform = null)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // e is replaced by a wrapper carrying the scheme-adjusted theme and disposed at the
            // end of the using block.
            var drawingTheme = e.DrawingTheme.UpdateColorScheme(ColorSchemeOverride);
            using (e = new PaintLayerEventArgs(e, drawingTheme))
            {
                // The saved state is passed to PaintFill and restored in finally, so clip,
                // transform and smoothing changes made later do not leak to the caller.
                GraphicsState gRestore = graphics.Save();
                try
                {
                    if (LineType == LineType.None)
                    {
                        var smoothingMode = graphics.SmoothingMode;

                        // With no outline, anti-aliasing is off only when the path's bounding box
                        // equals r exactly, and the old mode is put back after the fill.
                        graphics.SmoothingMode = path.GetBounds().Equals(r)
                            ? SmoothingMode.None
                            : SmoothingMode.AntiAlias;

                        PaintFill(e, graphics, path, r, state, rotation, gRestore, rotateWithShape, itemBounds, transform);

                        graphics.SmoothingMode = smoothingMode;
                    }
                    else
                    {
                        PaintFill(e, graphics, path, r, state, rotation, gRestore, rotateWithShape, itemBounds, transform);
                    }

                    // The event's alpha scales the line and bevel only when the event asks to
                    // override alpha; otherwise they are fully opaque.
                    float alphaMultiplier = e.ShouldOverrideAlpha ? e.Alpha : 1;

                    PaintLine(e, graphics, path, r, state, e.DrawingTheme, rotation, rotateWithShape, alphaMultiplier);

                    Paint3DFormat(graphics, path, r, state, alphaMultiplier);
                }
                finally
                {
                    graphics.Restore(gRestore);
                }
            }
        }

        /// <summary>
        /// Draws the circle-bevel look as gray frame passes around a solid line wider than 2, only
        /// for a four-point path whose sides alternate horizontal and vertical.
        /// </summary>
        private void Paint3DFormat(Graphics g, GraphicsPath path, RectangleF r, AppearanceDrawState state, float alphaMultiplier)
        {
            // Alpha multiplier to a 0–255 alpha: 0.5 gives 127.5, truncated to 127.
            int alpha = (int)(alphaMultiplier * 255);

            if (((state & AppearanceDrawState.Line) != 0) && HasFormat3D
                                                          && Format3D.BevelTop == BevelType.Circle
                                                          && LineType == LineType.Solid
                                                          && LineStyle.LineWidth > 2
            &&path.PointCount == 4)                                                          
            {
                // The path must run p1→p2 horizontal, p2→p3 vertical, p3→p4 horizontal and p4→p1
                // vertical; r is then rebuilt from p1 and p3 and replaces the caller's rectangle.
                PointF p1 = path.PathPoints[0];
                PointF p2 = path.PathPoints[1];
                PointF p3 = path.PathPoints[2];
                PointF p4 = path.PathPoints[3];
                // Is the path a rectangle?
                if (!(FloatingPointHelper.Equal(p1.Y, p2.Y) && FloatingPointHelper.Equal(p2.X, p3.X)
                      && FloatingPointHelper.Equal(p3.Y, p4.Y) && FloatingPointHelper.Equal(p4.X, p1.X)))
                {
                    return;
                }
                // done, is a rectangle, use first point as top left
                r = RectangleF.FromLTRB(p1.X, p1.Y, p3.X, p3.Y);
                // Anti-aliasing stays on after this method; Paint's Restore resets it.
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // we need to double the width of the line because only half is great enough then crop layers
                float lineWidthInPixels = LineWidthInPixels;
                float lineWidth = LineStyle.LineWidth;
                if (PenAlignment == PenAlignment.Outset)
                {
                    lineWidthInPixels *= 2;
                    lineWidth *= 2;
                }

                // Same ratio as in Set3DFormat: doubling both values for Outset leaves it
                // unchanged.
                float offset = lineWidthInPixels / lineWidth;
                float padding = offset;
                // Part 1
                r.Inflate(lineWidthInPixels / 2, lineWidthInPixels / 2);
                // Trims one unit off the width, matching innerBounds.Width -= 1 in the vector
                // version.
                r.Width--;

                // One pen is reused for every pass, with only its color changed, and disposed at
                // the end.
                using (Pen p = new Pen(Color.FromArgb(alpha, 231, 231, 231)))
                {
                    g.DrawRectangle(p, r.Left, r.Top, r.Width, r.Height);


                    // Part 2
                    p.Color = Color.FromArgb(alpha, 228, 228, 228);
                    // This pass uses no padding and starts 2 units below the top, as the vector
                    // version does.
                    padding = 0;
                    g.DrawLines(p, new[]
                    {
                        new PointF(r.Left - padding, r.Top + 2), new PointF(r.Left - padding, r.Bottom + padding - offset),
                        new PointF(r.Right + padding, r.Bottom + padding - offset),
                        new PointF(r.Right + padding, r.Top + 2)
                    });

                    // The following pass pushes its sides and base out by offset.
                    padding = offset;
                    // Part 3
                    p.Color = Color.FromArgb(alpha, 172, 172, 172);
                    g.DrawLines(p, new[]
                    {
                        new PointF(r.Left - padding, r.Top),
                        new PointF(r.Left - padding, r.Bottom + padding - offset),
                        new PointF(r.Right + padding, r.Bottom + padding - offset),
                        new PointF(r.Right + padding, r.Top)
                    });


                    // Part 4
                    p.Color = Color.FromArgb(alpha, 143, 143, 143);

                    // The last pass is a single line just below the frame's bottom, extended by
                    // offset at both ends.
                    g.DrawLine(p, new PointF(r.Left - padding, r.Bottom + padding),
                        new PointF(r.Right + padding, r.Bottom + padding));
                }
            }
        }
    }
}
