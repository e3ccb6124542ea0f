using Zaldaren.Design.Accessibility.ColorContrast;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.TabOrder;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Text;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using VerticalAlign = Zaldaren.Enums.VerticalAlign;
using HorizontalAlign = Zaldaren.Enums.HorizontalAlign;

namespace Zaldaren.Design.Accessibility.Checkers
{
    /// <summary>
    /// Resolves effective background colors for accessibility contrast checks.
    /// </summary>
    internal static class RenderedBackgroundResolver
    {
        private const int MaxParentChainDepth = 64;

        internal sealed class ColorContrastIndeterminateException : Exception
        {
            public ColorContrastIndeterminateException(
                ContrastIndeterminateReason reason)
            {
                Reason = reason;
            }

            public ContrastIndeterminateReason Reason { get; }
        }

        /// <summary>
        /// Returns the background of a shape's own solid fill.
        /// </summary>
        /// <param name="solidColor">The shape's solid fill color.</param>
        /// <param name="drawingTheme">The active drawing theme.</param>
        /// <returns>The solid fill background color.</returns>
        private static System.Nullable<System.Drawing.Color> GetSolidFillBackgroundColorForShape(
            ThemeColor solidColor,
            DrawingTheme drawingTheme)
        {
            if (solidColor.IsEmpty == true)
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            Color resolvedColor = solidColor.ToColor(drawingTheme);
            // A fill with zero alpha paints nothing, so it returns null and the caller keeps
            // looking further down the stack.
            if (resolvedColor.A <= 0)
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            return new System.Nullable<System.Drawing.Color>(resolvedColor);
        }

        /// <summary>
        /// Returns the gradient stop color most likely to represent the visible background.
        /// </summary>
        /// <param name="stops">The gradient stops to inspect.</param>
        /// <param name="drawingTheme">The active drawing theme.</param>
        /// <returns>The lightest resolved gradient stop color.</returns>
        private static System.Nullable<System.Drawing.Color> GetLightestGradientStopColor(
            IEnumerable<IGradientStop> stops,
            DrawingTheme drawingTheme)
        {
            if (stops == null)
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            System.Nullable<System.Drawing.Color> bestColor = default;
            double bestLuminance = -1;

            foreach (IGradientStop stop in stops)
            {
                var color = stop.Color.ToColor(drawingTheme);
                if (color.A == 0)
                {
                    continue;
                }

                // Luminance is measured on the opaque form of the stop, so a stop's alpha does not
                // affect its ranking.
                double luminance = WcagColorContrast.GetRelativeLuminance(
                    MakeOpaque(color));
                if (luminance > bestLuminance)
                {
                    bestLuminance = luminance;
                    bestColor = color;
                }
            }

            return bestColor;
        }

        /// <summary>
        /// Returns the gradient stop with the worst contrast against the specified foreground.
        /// </summary>
        /// <param name="stops">The gradient stops to inspect.</param>
        /// <param name="drawingTheme">The active drawing theme.</param>
        /// <param name="foregroundOpaque">The opaque foreground color.</param>
        /// <returns>The worst-contrast gradient stop color.</returns>
        private static System.Nullable<System.Drawing.Color> GetGradientStopWithWorstContrastAgainstForeground(
            IEnumerable<IGradientStop> stops,
            DrawingTheme drawingTheme,
            Color foregroundOpaque)
        {
            if (stops == null)
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            System.Nullable<System.Drawing.Color> worstColor = default;
            double worstContrast = double.MaxValue;

            foreach (IGradientStop stop in stops)
            {
                var color = stop.Color.ToColor(drawingTheme);
                if (color.A == 0)
                {
                    continue;
                }

                double contrast = WcagColorContrast.GetContrastRatio(
                    foregroundOpaque,
                    MakeOpaque(color));
                if (contrast < worstContrast)
                {
                    worstContrast = contrast;
                    worstColor = color;
                }
            }

            return worstColor;
        }

        /// <summary>
        /// Resolves the background color defined by a shape's solid, gradient, or fallback fill.
        /// </summary>
        /// <param name="appearance">The appearance that owns the fill.</param>
        /// <param name="drawingTheme">The active drawing theme.</param>
        /// <param name="foregroundBlended">The blended foreground color, if available.</param>
        /// <param name="foregroundShapeForGradientSampling">The foreground shape used for sampling.</param>
        /// <param name="gradientOwnerShape">The shape that owns the gradient bounds.</param>
        /// <param name="gradientBoundsOverride">Optional bounds to use instead of the owner shape bounds.</param>
        /// <param name="samplePointOverride">Optional point to sample instead of deriving one from the foreground.</param>
        /// <returns>The resolved solid or gradient fill background color.</returns>
        private static System.Nullable<System.Drawing.Color> GetSolidOrGradientFillBackground(
            IAppearance appearance,
            DrawingTheme drawingTheme,
            System.Nullable<System.Drawing.Color> foregroundBlended,
            IShape foregroundShapeForGradientSampling,
            IShape gradientOwnerShape,
            System.Nullable<System.Drawing.RectangleF> gradientBoundsOverride,
            System.Nullable<System.Drawing.PointF> samplePointOverride = default)
        {
            if (appearance == null || drawingTheme == null)
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            switch (appearance.FillType)
            {
                case FillType.Solid:
                    ISolid solidFill = appearance.SolidFill;
                    if (solidFill != null)
                    {
                        var solidColor = GetSolidFillBackgroundColorForShape(
                            solidFill.Color,
                            drawingTheme);
                        if (solidColor.HasValue)
                        {
                            return solidColor.Value;
                        }
                    }
                    break;

                case FillType.Gradient:
                    IGradientStops stops = appearance.GradientFill?.Stops;
                    if (appearance.GradientFill is Gradient gradient &&
                        foregroundShapeForGradientSampling != null)
                    {
                        RectangleF bounds;
                        float rotation;

                        if (gradientBoundsOverride.HasValue)
                        {
                            bounds = gradientBoundsOverride.Value;
                            // Override bounds still take the owner's rotation when there is an
                            // owner. Slide backgrounds pass no owner, so their rotation is 0.
                            rotation = gradientOwnerShape?.Rotation ?? 0F;
                        }
                        else if (gradientOwnerShape != null)
                        {
                            bounds = gradientOwnerShape.Location;
                            rotation = gradientOwnerShape.Rotation;
                        }
                        else
                        {
                            bounds = default;
                            rotation = 0F;
                        }

                        // Sampling a gradient over zero-area bounds has no meaning, so the code
                        // falls through to the stop-based approximation below.
                        if (bounds.Width > 0 && bounds.Height > 0)
                        {
                            var samplePoint = samplePointOverride
                                ?? GetSamplePointForForegroundOverBackground(
                                    foregroundShapeForGradientSampling,
                                    bounds,
                                    foregroundBlended);

                            var sampledColor = SampleGradientColorAtPoint(
                                gradient,
                                bounds,
                                rotation,
                                samplePoint,
                                drawingTheme);
                            if (sampledColor.HasValue)
                            {
                                return sampledColor.Value;
                            }
                        }
                    }

                    // This point is reached when point sampling was impossible (no Gradient
                    // instance, no foreground shape, empty bounds) or when the sampled pixel was
                    // fully transparent.
                    if (foregroundBlended.HasValue)
                    {
                        Color foregroundBg = foregroundBlended.Value;
                        if (HasTranslucentGradientStop(stops, drawingTheme))
                        {
                            // When no exact point sample was found and a stop is partly
                            // transparent, choosing a single stop can't account for what shows
                            // through it. The result is reported as indeterminate rather than
                            // guessed.
                            throw new ColorContrastIndeterminateException(
                                ContrastIndeterminateReason.UnsupportedBackgroundSampling);
                        }

                        // With a known foreground, the stop giving the lowest contrast ratio
                        // stands in for the gradient. A passing check then holds for every opaque
                        // stop.
                        var worstGradientStop = GetGradientStopWithWorstContrastAgainstForeground(
                            stops,
                            drawingTheme,
                            foregroundBg);
                        if (worstGradientStop.HasValue)
                        {
                            return worstGradientStop.Value;
                        }
                    }
                    else
                    {
                        // Without a foreground color there is nothing to measure contrast against,
                        // so the lightest stop by relative luminance is used as the
                        // representative.
                        var lightestGradientStop = GetLightestGradientStopColor(stops, drawingTheme);
                        if (lightestGradientStop.HasValue)
                        {
                            return lightestGradientStop.Value;
                        }
                    }
                    break;
            }

            return default(System.Nullable<System.Drawing.Color>);
        }

        /// <summary>
        /// Samples a gradient's rendered color at a specific point.
        /// </summary>
        /// <param name="gradient">The gradient to sample.</param>
        /// <param name="itemBounds">The bounds of the gradient owner.</param>
        /// <param name="shapeRotation">The owner shape rotation in degrees.</param>
        /// <param name="samplePoint">The point to sample.</param>
        /// <param name="drawingTheme">The active drawing theme.</param>
        /// <returns>The rendered gradient color at the requested point.</returns>
        private static System.Nullable<System.Drawing.Color> SampleGradientColorAtPoint(
            Gradient gradient,
            RectangleF itemBounds,
            float shapeRotation,
            PointF samplePoint,
            DrawingTheme drawingTheme)
        {
            if (itemBounds.Width <= 0 || itemBounds.Height <= 0)
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            try
            {
                return SampleGradientColorAtPointCore(
                    gradient,
                    itemBounds,
                    shapeRotation,
                    samplePoint,
                    drawingTheme);
            }
            catch (Exception exception) when (IsExpectedEvaluationException(exception))
            {
                return default(System.Nullable<System.Drawing.Color>);
            }
        }

        /// <summary>
        /// Renders a one-pixel gradient sample to determine the underlying color at the requested point.
        /// </summary>
        /// <param name="gradient">The gradient to render.</param>
        /// <param name="itemBounds">The bounds of the gradient owner.</param>
        /// <param name="shapeRotation">The owner shape rotation in degrees.</param>
        /// <param name="samplePoint">The point to sample.</param>
        /// <param name="drawingTheme">The active drawing theme.</param>
        /// <returns>The sampled gradient color.</returns>
        private static System.Nullable<System.Drawing.Color> SampleGradientColorAtPointCore(
            Gradient gradient,
            RectangleF itemBounds,
            float shapeRotation,
            PointF samplePoint,
            DrawingTheme drawingTheme)
        {
            using (var scratch = new Bitmap(1, 1, PixelFormat.Format32bppArgb))
            using (Graphics graphics = Graphics.FromImage(scratch))
            {
                // Shift so the desired point appears at the origin of the surface that PaintFill draws on.
                graphics.TranslateTransform(-samplePoint.X, -samplePoint.Y);

                using (var path = new GraphicsPath())
                {
                    var bounds = ImagingHelper.NormalizeRectangle(itemBounds);
                    path.AddRectangle(bounds);

                    gradient.PaintFill(
                        graphics,
                        path,
                        itemBounds,
                        bounds,
                        shapeRotation,
                        false,
                        drawingTheme);

                    // The scratch bitmap starts fully transparent, so alpha 0 here means the
                    // gradient painted nothing at the sample point. That counts as "no color" and
                    // not as black.
                    Color sampled = scratch.GetPixel(0, 0);
                    return sampled.A == 0
                        ? default(System.Nullable<System.Drawing.Color>)
                        : sampled;
                }
            }
        }

        /// <summary>
        /// Reports whether any gradient stop uses partial transparency.
        /// </summary>
        /// <param name="stops">The gradient stops to inspect.</param>
        /// <param name="drawingTheme">The active drawing theme.</param>
        /// <returns><c>true</c> when a translucent stop exists; otherwise, <c>false</c>.</returns>
        private static bool HasTranslucentGradientStop(
            IEnumerable<IGradientStop> stops,
            DrawingTheme drawingTheme)
        {
            if (stops == null)
            {
                return false;
            }

            return stops.Any(stop =>
            {
                var themeColor = stop.Color;
                Color resolved = themeColor.ToColor(drawingTheme);
                byte alpha = resolved.A;
                return alpha > 0 && alpha < 255;
            });
        }

        /// <summary>
        /// Selects a representative foreground point used when sampling gradient backgrounds.
        /// </summary>
        /// <param name="foregroundShape">The foreground shape being checked.</param>
        /// <param name="backgroundBounds">The candidate background bounds.</param>
        /// <param name="foregroundBlended">The blended foreground color, if available.</param>
        /// <returns>The representative sample point.</returns>
        private static PointF GetSamplePointForForegroundOverBackground(
            IShape foregroundShape,
            RectangleF backgroundBounds,
            System.Nullable<Color> foregroundBlended = default)
        {
            RectangleF GetForegroundContentBounds()
            {
                if (foregroundShape is ITextBoxBase textBoxBase)
                {
                    try
                    {
                        var layoutBounds = textBoxBase.LayoutBounds;
                        if (layoutBounds.Width > 0 && layoutBounds.Height > 0)
                        {
                            return new RectangleF(
                                layoutBounds.X,
                                layoutBounds.Y,
                                layoutBounds.Width,
                                layoutBounds.Height);
                        }
                    }
                    catch (Exception exception) when (IsExpectedEvaluationException(exception))
                    {
                        // Fall back to the shape location when layout bounds are not available yet.
                    }
                }

                return foregroundShape.Location;
            }

            // Layout bounds are tried first because they follow the laid-out text. The plain shape
            // location is the second choice when they miss the background.
            RectangleF intersection = RectangleF.Intersect(GetForegroundContentBounds(), backgroundBounds);
            if (intersection.Width > 0 && intersection.Height > 0)
            {
                if (foregroundShape is not ITextBoxBase textBox)
                {
                    return new PointF(
                        intersection.Left + (intersection.Width * 0.5F),
                        intersection.Top + (intersection.Height * 0.5F));
                }

                return GetAlignmentBiasedPointInRect(
                    intersection,
                    textBox.HorizontalAlign,
                    textBox.VerticalAlign,
                    textBox.RightToLeft,
                    foregroundBlended);
            }

            intersection = RectangleF.Intersect(foregroundShape.Location, backgroundBounds);
            if (intersection.Width > 0 && intersection.Height > 0)
            {
                if (foregroundShape is not ITextBoxBase textBox)
                {
                    return new PointF(
                        intersection.Left + (intersection.Width * 0.5F),
                        intersection.Top + (intersection.Height * 0.5F));
                }

                return GetAlignmentBiasedPointInRect(
                    intersection,
                    textBox.HorizontalAlign,
                    textBox.VerticalAlign,
                    textBox.RightToLeft,
                    foregroundBlended);
            }

            // When nothing overlaps, the center of the background is used. The foreground center
            // is used only if the background has no area.
            if (backgroundBounds.Width > 0 && backgroundBounds.Height > 0)
            {
                return new PointF(
                    backgroundBounds.Left + (backgroundBounds.Width * 0.5F),
                    backgroundBounds.Top + (backgroundBounds.Height * 0.5F));
            }

            var fgBounds = foregroundShape.Location;
            return new PointF(
                fgBounds.Left + (fgBounds.Width * 0.5F),
                fgBounds.Top + (fgBounds.Height * 0.5F));
        }

        /// <summary>
        /// Biases a sample point toward the text content area within a candidate background rectangle.
        /// </summary>
        /// <param name="r">The candidate background rectangle.</param>
        /// <param name="horizontalAlign">The horizontal alignment of the text.</param>
        /// <param name="verticalAlign">The vertical alignment of the text.</param>
        /// <param name="rightToLeft">Whether right-to-left layout is enabled.</param>
        /// <param name="foregroundBlended">The blended foreground color, if available.</param>
        /// <returns>The biased sample point.</returns>
        private static PointF GetAlignmentBiasedPointInRect(
            RectangleF r,
            HorizontalAlign horizontalAlign,
            VerticalAlign verticalAlign,
            bool rightToLeft,
            System.Nullable<Color> foregroundBlended = default)
        {
            // The bias places the sample where glyphs usually sit: 15% in from the aligned edge,
            // or the middle. In a 200x100 box aligned left and top, the point is (30,15) from the
            // box origin.
            float horizontalBias = horizontalAlign switch
            {
                HorizontalAlign.Center => 0.5F,
                HorizontalAlign.Right => 0.85F,
                HorizontalAlign.Justify => 0.5F,
                _ => 0.15F
            };

            float verticalBias = verticalAlign switch
            {
                VerticalAlign.NotSet => 0.15F,
                VerticalAlign.Top => 0.15F,
                VerticalAlign.TopCentered => 0.15F,
                VerticalAlign.Middle => 0.5F,
                VerticalAlign.MiddleCentered => 0.5F,
                VerticalAlign.Bottom => 0.85F,
                VerticalAlign.BottomCentered => 0.85F,
                _ => 0.5F
            };

            if (foregroundBlended.HasValue)
            {
                Color lum = foregroundBlended.Value;
                // For light text (luminance at or above 0.5) the horizontal bias moves to the
                // center, whatever the alignment.
                if (WcagColorContrast.GetRelativeLuminance(lum) >= 0.5)
                {
                    horizontalBias = 0.5F;
                }
            }

            if (rightToLeft)
            {
                // Right-to-left mirrors the bias, so 0.15 becomes 0.85.
                horizontalBias = 1F - horizontalBias;
            }

            return new PointF(
                r.Left + (r.Width * horizontalBias),
                r.Top + (r.Height * verticalBias));
        }

        /// <summary>
        /// Resolves the effective non-transparent background color behind a shape by walking
        /// deterministic parent, slide, and underlying-shape candidate sources.
        /// </summary>
        /// <param name="shape">The text-bearing foreground shape being checked.</param>
        /// <param name="slide">The slide that owns the shape.</param>
        /// <param name="drawingTheme">The active drawing theme.</param>
        /// <param name="backgroundSource">Receives the provenance of the resolved background.</param>
        /// <param name="sourceBackground">Receives the unflattened credited background before compositing, if available.</param>
        /// <param name="foregroundBlended">The blended foreground color, if available.</param>
        /// <param name="foregroundShapeForGradientSampling">The foreground shape used for gradient sampling, if different from <paramref name="shape"/>.</param>
        /// <param name="foregroundHorizontalAlignOverride">The effective horizontal alignment to bias the typical text sample point when a paragraph or run overrides the container alignment.</param>
        /// <param name="writableBackgroundOverride">When set, this color replaces the shape's own fill so color checks use the color that would be saved.</param>
        /// <returns>The resolved background color when available.</returns>
        internal static System.Nullable<Color> GetEffectiveBackgroundColor(
            IShape shape,
            ISlideBase slide,
            DrawingTheme drawingTheme,
            out ContrastBackgroundProvenance backgroundSource,
            out System.Nullable<System.Drawing.Color> sourceBackground,
            System.Nullable<Color> foregroundBlended = default,
            IShape foregroundShapeForGradientSampling = null,
            System.Nullable<HorizontalAlign> foregroundHorizontalAlignOverride = default,
            System.Nullable<System.Drawing.Color> writableBackgroundOverride = default)
        {
            backgroundSource = ContrastBackgroundProvenance.Unknown;
            sourceBackground = default;

            // From here on this value is non-null whenever shape is, so the gradient sampling
            // helpers always get a foreground shape.
            foregroundShapeForGradientSampling ??= shape;

            RectangleF searchBounds = foregroundShapeForGradientSampling?.Location ?? shape.Location;
            PointF foregroundAnchor = GetForegroundAnchorPoint(
                foregroundShapeForGradientSampling,
                foregroundBlended,
                foregroundHorizontalAlignOverride);
            BackgroundContext backgroundContext = BackgroundContext.For(shape, searchBounds, foregroundAnchor);
            DrawingTheme resolvedOwnerDrawingTheme = ResolveOwnerDrawingTheme(shape, slide, drawingTheme);
            PointF samplePoint = foregroundAnchor;

            // The order sets priority. Control paint comes first, then checked-button state, then
            // the shape's own fill, then the shapes beneath it, then the slide. The first source
            // that produces a color wins.
            if (ControlPaint.TryGetBackgroundColorAtPoint(shape, samplePoint, out Color controlPaintColor))
            {
                backgroundSource = ContrastBackgroundProvenance.ControlPaint;
                return CompositeShapeColorOverBackdrop(
                    controlPaintColor,
                    shape,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext);
            }

            if (TryGetBackgroundFromCheckedButtonRuntimeAppearance(
                shape,
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                backgroundContext,
                out System.Nullable<Color> checkedButtonRuntimeAppearanceBackground))
            {
                backgroundSource = ContrastBackgroundProvenance.CheckedButtonAppearance;
                return checkedButtonRuntimeAppearanceBackground;
            }

            var appearance = shape.Appearance;

            if (appearance == null)
            {
                // A shape with no appearance skips the underlying-shape search and reads the slide
                // fill directly. A layer's own fill is not composited here.
                System.Nullable<Color> slideBackgroundAtPoint = GetSlideBackgroundColor(
                    backgroundContext.Slide,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext.SamplePointOverride);
                backgroundSource = slideBackgroundAtPoint.HasValue
                    ? ContrastBackgroundProvenance.SlideOrLayer
                    : ContrastBackgroundProvenance.Unknown;
                return slideBackgroundAtPoint;
            }

            // A writable override replaces the shape's own fill, so the check sees the color that
            // would be saved and not the stored one.
            var ownerShapeFill = writableBackgroundOverride.HasValue
                ? writableBackgroundOverride
                : GetSolidOrGradientFillBackground(
                    appearance,
                    resolvedOwnerDrawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    shape,
                    gradientBoundsOverride: null,
                    samplePointOverride: backgroundContext.LocalAnchor);
            if (ownerShapeFill.HasValue)
            {
                Color resolvedOwnerFill = ownerShapeFill.Value;

                backgroundSource = ContrastBackgroundProvenance.ShapeAppearance;
                // The raw fill is reported before compositing. The value returned below may be
                // blended with what lies behind the shape.
                sourceBackground = resolvedOwnerFill;

                return CompositeShapeColorOverBackdrop(
                    resolvedOwnerFill,
                    shape,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext);
            }

            var underlyingBackground = GetBackgroundFromShapeUnderneath(
                shape,
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                backgroundContext);
            if (underlyingBackground.HasValue)
            {
                backgroundSource = ContrastBackgroundProvenance.InheritedOrUnderlyingShape;
                return underlyingBackground;
            }

            System.Nullable<Color> slideBackground = GetResolvedSlideBackgroundAtPoint(
                backgroundContext,
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling);
            backgroundSource = slideBackground.HasValue
                ? ContrastBackgroundProvenance.SlideOrLayer
                : ContrastBackgroundProvenance.Unknown;
            return slideBackground;
        }

        /// <summary>
        /// Resolves a slide backdrop at the local foreground anchor, including its own
        /// slide-specific solid or gradient fill.
        /// </summary>
        private static System.Nullable<Color> GetResolvedSlideBackgroundAtPoint(
            BackgroundContext backgroundContext,
            DrawingTheme drawingTheme,
            System.Nullable<Color> foregroundBlended,
            IShape foregroundShapeForGradientSampling)
        {
            if (backgroundContext.Slide is ISubSlide layerSlide)
            {
                // Composite the layer's own solid/gradient fill over the slide it belongs to.
                return GetCompositedLayerSlideBackground(
                    layerSlide,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext);
            }

            return GetSlideBackgroundColor(
                backgroundContext.Slide,
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                backgroundContext.SamplePointOverride);
        }

        /// <summary>
        /// Composites a layer's own fill over the slide it belongs to (its fill and, unless
        /// background graphics are hidden, its shapes) using standard alpha compositing.
        /// </summary>
        private static System.Nullable<System.Drawing.Color> GetCompositedLayerSlideBackground(
            ISubSlide layer,
            DrawingTheme drawingTheme,
            System.Nullable<System.Drawing.Color> foregroundBlended,
            IShape foregroundShapeForGradientSampling,
            BackgroundContext backgroundContext)
        {
            // Content beneath the layer's own fill: the owning slide's fill, then its shapes.
            // The layer's own fill composites last (top).
            System.Nullable<System.Drawing.Color> belowOwnFill = default;

            // Bottom to top: the owning slide's fill, then its shapes unless the layer hides
            // background graphics, then the layer's own fill.
            if (layer.Slide is ISlide owningSlide)
            {
                belowOwnFill = GetSlideBackgroundColor(
                    owningSlide,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext.SamplePointOverride);

                if (!layer.HideBackgroundGraphics)
                {
                    System.Nullable<System.Drawing.Color> slideShapeBackground =
                        GetBackgroundFromCandidates(
                            owningSlide.Shapes?
                                .Where(
                                    shape => shape.Location.IntersectsWith(
                                        backgroundContext.SlideSearchBounds))
                                .OrderByDescending(shape => shape.ZOrder),
                            drawingTheme,
                            foregroundBlended,
                            foregroundShapeForGradientSampling,
                            backgroundContext.SlideSearchBounds,
                            backgroundContext.SlideAnchor,
                            backgroundContext.SamplePointOverride);
                    belowOwnFill = CompositeBackgroundColors(belowOwnFill, slideShapeBackground);
                }
            }

            // The layer's own fill covers the owning slide.
            System.Nullable<System.Drawing.Color> layerOwnFill = GetSlideBackgroundColor(
                layer,
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                backgroundContext.SamplePointOverride);
            return CompositeBackgroundColors(belowOwnFill, layerOwnFill);
        }

        /// <summary>
        /// Tries to resolve a background color from the slide layout and master.
        /// </summary>
        private static System.Nullable<Color> TryGetBackgroundFromLayoutShapes(
            ISlideBase slide,
            DrawingTheme drawingTheme,
            System.Nullable<Color> foregroundBlended,
            IShape foregroundShapeForGradientSampling,
            BackgroundContext backgroundContext)
        {
            // A null slide is treated as hiding background graphics, so there is nothing to
            // return.
            if (slide?.HideBackgroundGraphics ?? true)
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            if (slide.Layout is ILayout layout)
            {
                var layoutBackground = GetBackgroundFromCandidates(
                    layout.Shapes
                        .Where(shape => shape.Location.IntersectsWith(
                            backgroundContext.LocalSearchBounds))
                        .OrderByDescending(shape => shape.ZOrder),
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext.LocalSearchBounds,
                    backgroundContext.LocalAnchor,
                    backgroundContext.SamplePointOverride);
                if (layoutBackground.HasValue)
                {
                    return layoutBackground.Value;
                }

                // Master graphics render under the layout's own shapes.
                if (!layout.HideBackgroundGraphics &&
                    layout.Layouts?.MasterSlide is IMasterSlide masterSlide)
                {
                    var masterBackground = GetBackgroundFromCandidates(
                        masterSlide.Shapes
                            .Where(shape => shape.Location.IntersectsWith(
                                backgroundContext.LocalSearchBounds))
                            .OrderByDescending(shape => shape.ZOrder),
                        drawingTheme,
                        foregroundBlended,
                        foregroundShapeForGradientSampling,
                        backgroundContext.LocalSearchBounds,
                        backgroundContext.LocalAnchor,
                        backgroundContext.SamplePointOverride);
                    if (masterBackground.HasValue)
                    {
                        return masterBackground.Value;
                    }
                }

                return default(System.Nullable<System.Drawing.Color>);
            }

            // Slides with no ILayout may still expose layout shapes through their tab-order
            // container. The master is not consulted on this path.
            if (slide is ITabOrderedObjectContainer container)
            {
                var layoutBackground = GetBackgroundFromCandidates(
                    container.GetShapesOnLayout()
                        .Where(shape => shape.Location.IntersectsWith(
                            backgroundContext.LocalSearchBounds))
                        .OrderByDescending(shape => shape.ZOrder),
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext.LocalSearchBounds,
                    backgroundContext.LocalAnchor,
                    backgroundContext.SamplePointOverride);
                if (layoutBackground.HasValue)
                {
                    Color resolved = layoutBackground.Value;
                    return resolved;
                }
            }

            return default(System.Nullable<System.Drawing.Color>);
        }

        /// <summary>
        /// Composites a foreground color over a background color using alpha blending.
        /// </summary>
        /// <param name="bottom">The background color.</param>
        /// <param name="top">The foreground color to composite over the background.</param>
        /// <returns>The composited color.</returns>
        internal static System.Nullable<Color> CompositeBackgroundColors(
            System.Nullable<Color> bottom,
            System.Nullable<Color> top)
        {
            // A missing layer counts as "nothing painted". If both layers are null the result
            // stays null.
            if (!top.HasValue)
            {
                return bottom;
            }

            if (!bottom.HasValue)
            {
                return top;
            }

            return CompositeBackgroundColors(bottom.Value, top.Value);
        }

        /// <summary>
        /// Composites a foreground color over a background color using alpha blending.
        /// </summary>
        /// <param name="bottom">The background color.</param>
        /// <param name="top">The foreground color to composite over the background.</param>
        /// <returns>The composited color.</returns>
        internal static Color CompositeBackgroundColors(Color bottom, Color top)
        {
            // Standard source-over compositing. Example: top (128,255,0,0) over opaque white
            // bottom: topAlpha≈0.502, resultAlpha=1, red=round(255*0.502+255*0.498)=255,
            // green=round(255*0.498)=127. The result is about (255,255,127,127).
            if (top.A == byte.MaxValue)
            {
                return top;
            }

            // A fully transparent top is returned before the divide. If both alphas are 0,
            // resultAlpha would be 0 and the channel math would divide by zero.
            if (top.A == 0)
            {
                return bottom;
            }

            double topAlpha = top.A / 255.0;
            double bottomAlpha = bottom.A / 255.0;
            double resultAlpha = topAlpha + (bottomAlpha * (1 - topAlpha));

            byte red = (byte)Math.Round(
                ((top.R * topAlpha) + (bottom.R * bottomAlpha * (1 - topAlpha))) / resultAlpha);
            byte green = (byte)Math.Round(
                ((top.G * topAlpha) + (bottom.G * bottomAlpha * (1 - topAlpha))) / resultAlpha);
            byte blue = (byte)Math.Round(
                ((top.B * topAlpha) + (bottom.B * bottomAlpha * (1 - topAlpha))) / resultAlpha);

            return Color.FromArgb(
                (byte)Math.Round(resultAlpha * byte.MaxValue),
                red,
                green,
                blue);
        }

        /// <summary>
        /// Applies a shape's opacity setting to a color before compositing.
        /// </summary>
        /// <param name="color">The color to apply opacity to.</param>
        /// <param name="shape">The shape whose opacity setting should be applied.</param>
        /// <returns>The color with the shape's opacity applied.</returns>
        internal static Color ApplyShapeOpacity(Color color, IShape shape)
        {
            // Opacity is treated as a percentage clamped to 0..100, and a null shape means 100.
            // Example: alpha 200 at opacity 50 gives round(200*0.5)=100.
            float opacityFraction =
                Math.Min(100F, Math.Max(0F, shape?.Opacity ?? 100F)) / 100F;
            return Color.FromArgb(
                (byte)Math.Round(color.A * opacityFraction),
                color.R,
                color.G,
                color.B);
        }

        /// <summary>
        /// Makes a color opaque by setting its alpha channel to 255.
        /// </summary>
        internal static Color MakeOpaque(Color color)
        {
            return Color.FromArgb(255, color.R, color.G, color.B);
        }

        /// <summary>
        /// Applies a shape's own opacity and then composites the result over whatever is beneath.
        /// </summary>
        private static System.Nullable<Color> CompositeShapeColorOverBackdrop(
            Color color,
            IShape shape,
            DrawingTheme drawingTheme,
            System.Nullable<Color> foregroundBlended,
            IShape foregroundShapeForGradientSampling,
            BackgroundContext backgroundContext,
            ISet<IShape> compositingShapes = null)
        {
            Color appliedColor = ApplyShapeOpacity(color, shape);
            // A fully opaque result hides everything beneath it, so no backdrop lookup is needed.
            if (appliedColor.A == byte.MaxValue)
            {
                return appliedColor;
            }

            compositingShapes ??= new HashSet<IShape>();
            // The set holds the shapes already being composited on this call path. A shape that
            // comes back while looking underneath itself would recurse forever, so it yields null
            // instead.
            if (compositingShapes.Any(compositingShape => ReferenceEquals(compositingShape, shape)))
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            // The shape is removed in finally so that a sibling branch may composite the same
            // shape again. Only re-entry along the same path is blocked.
            compositingShapes.Add(shape);
            try
            {
                var shapeUnderneathBackground = GetBackgroundFromShapeUnderneath(
                    shape,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext,
                    compositingShapes: compositingShapes);
                // If nothing lies beneath the shape, the slide backdrop is used. If that is null
                // too, the partly transparent shape color is returned as it is.
                return CompositeBackgroundColors(
                    shapeUnderneathBackground.HasValue
                        ? shapeUnderneathBackground
                        : GetResolvedSlideBackgroundAtPoint(
                            backgroundContext,
                            drawingTheme,
                            foregroundBlended,
                            foregroundShapeForGradientSampling),
                    appliedColor);
            }
            finally
            {
                compositingShapes.Remove(shape);
            }
        }

        /// <summary>
        /// Resolves the painted bounds for a candidate shape, preferring stroke-aware bounds when available.
        /// </summary>
        /// <param name="shape">The shape to inspect.</param>
        /// <param name="paintState">The paint state used for stroke-aware bounds when available.</param>
        /// <returns>The painted bounds for the shape.</returns>
        private static RectangleF GetPaintBounds(
            IShape shape,
            Zaldaren.Drawing.Imaging.PaintState paintState)
        {
            try
            {
                var bounds = ImagingHelper.NormalizeRectangle(
                    shape.GetBoundsFromPaintState(paintState, shape.Location));

                if (bounds.Width > 0 && bounds.Height > 0)
                {
                    return bounds;
                }
            }
            catch (Exception exception) when (IsExpectedEvaluationException(exception))
            {
            }

            return ImagingHelper.NormalizeRectangle(shape.Location);
        }

        /// <summary>
        /// Reports whether a rectangle contains the optional foreground anchor point.
        /// </summary>
        /// <param name="bounds">The rectangle to test.</param>
        /// <param name="foregroundAnchor">The optional anchor point.</param>
        /// <returns><c>true</c> when there is no anchor or the rectangle contains it.</returns>
        private static bool ContainsAnchor(RectangleF bounds, System.Nullable<PointF> foregroundAnchor)
        {
            return !foregroundAnchor.HasValue || bounds.Contains(foregroundAnchor.Value);
        }

        /// <summary>
        /// Selects a sample point that represents where two shape bounds meaningfully overlap.
        /// </summary>
        /// <param name="candidateBounds">The overlapping shape bounds.</param>
        /// <param name="searchBounds">The bounds of the shape being tested.</param>
        /// <returns>A point inside the overlap region, or <c>null</c> if no useful overlap exists.</returns>
        private static System.Nullable<PointF> GetOverlapSamplePoint(
            RectangleF candidateBounds,
            RectangleF searchBounds)
        {
            var intersection = RectangleF.Intersect(
                ImagingHelper.NormalizeRectangle(candidateBounds),
                ImagingHelper.NormalizeRectangle(searchBounds));

            if (intersection.Width <= 0 || intersection.Height <= 0)
            {
                return default(System.Nullable<System.Drawing.PointF>);
            }

            return new PointF(
                intersection.Left + (intersection.Width / 2F),
                intersection.Top + (intersection.Height / 2F));
        }

        /// <summary>
        /// Looks for a rendered background behind the current shape among its siblings, its parent,
        /// their ancestors, or the containing slide and layout.
        /// </summary>
        /// <param name="currentShape">The shape to inspect.</param>
        /// <param name="drawingTheme">The active drawing theme.</param>
        /// <param name="foregroundBlended">The blended foreground color, if available.</param>
        /// <param name="foregroundShapeForGradientSampling">The foreground shape used for gradient sampling.</param>
        /// <param name="backgroundContext">The search bounds and anchors used to locate candidate shapes.</param>
        /// <param name="parentChainDepth">The number of parent hops already traversed.</param>
        /// <param name="compositingShapes">The shapes currently being composited, used to stop cycles.</param>
        /// <returns>The resolved background color from the underlying shape chain.</returns>
        private static System.Nullable<Color> GetBackgroundFromShapeUnderneath(
            IShape currentShape,
            DrawingTheme drawingTheme,
            System.Nullable<Color> foregroundBlended,
            IShape foregroundShapeForGradientSampling,
            BackgroundContext backgroundContext,
            int parentChainDepth = 0,
            ISet<IShape> compositingShapes = null)
        {
            var slide = currentShape?.Slide;

            var siblingsBehind = GetShapesBehindInSameContainer(
                currentShape,
                backgroundContext.LocalSearchBounds);

            // Siblings are ordered by descending z-order, so the nearest shape behind wins.
            var siblingBackground = GetBackgroundFromCandidates(
                siblingsBehind.ToList(),
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                backgroundContext.LocalSearchBounds,
                backgroundContext.LocalAnchor,
                default,
                compositingShapes: compositingShapes);
            if (siblingBackground.HasValue)
            {
                return siblingBackground.Value;
            }

            // Parent recursion stops after MaxParentChainDepth hops, which bounds the walk if the
            // parent links form a cycle.
            if (currentShape?.Parent != null && parentChainDepth < MaxParentChainDepth)
            {
                // Only the parent's own fill counts here. Its children are not searched, because
                // siblings behind were checked above and the rest sit at or above this shape.
                var parentBackground = GetBackgroundFromCandidateShape(
                    currentShape.Parent,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext.LocalSearchBounds,
                    backgroundContext.LocalAnchor,
                    default,
                    compositingShapes: compositingShapes,
                    searchChildren: false);
                if (parentBackground.HasValue)
                {
                    return parentBackground.Value;
                }

                var chainedParentBackground = GetBackgroundFromShapeUnderneath(
                    currentShape.Parent,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext,
                    parentChainDepth + 1,
                    compositingShapes);
                if (chainedParentBackground.HasValue)
                {
                    return chainedParentBackground.Value;
                }
            }

            // Shapes on a state slide resolve through the shape that owns the state and not
            // through the state slide's own layout.
            if (slide is IShapeState shapeState)
            {
                return GetBackgroundFromOwningSlideForStateShape(
                    shapeState,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext);
            }

            // Non-layer slides, including a null slide, end at the layout lookup. The slide fill
            // is left to the caller.
            if (slide?.IsLayer != true)
            {
                var layoutBackground = TryGetBackgroundFromLayoutShapes(
                    slide,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext);
                return layoutBackground.HasValue ? layoutBackground.Value : default(System.Nullable<System.Drawing.Color>);
            }

            // Layers check layout shapes first and then composite over the owning slide.
            if (slide is ISubSlide subSlide)
            {
                var layoutBackground = TryGetBackgroundFromLayoutShapes(
                    subSlide,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext);
                if (layoutBackground.HasValue)
                {
                    return layoutBackground.Value;
                }

                return GetCompositedLayerSlideBackground(
                    subSlide,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext);
            }

            return default(System.Nullable<System.Drawing.Color>);
        }

        /// <summary>
        /// Resolves a background for a shape that lives on a state slide by checking the backing
        /// shape, the backing shape's siblings behind it, the default-state shape, and finally the
        /// owning slide and its layout.
        /// </summary>
        private static System.Nullable<Color> GetBackgroundFromOwningSlideForStateShape(
            IShapeState shapeState,
            DrawingTheme drawingTheme,
            System.Nullable<Color> foregroundBlended,
            IShape foregroundShapeForGradientSampling,
            BackgroundContext backgroundContext)
        {
            // If the state does not wrap an IShape there is nothing to resolve against, so the
            // caller moves to its next source.
            if (shapeState.Shape is not IShape shape)
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            var searchBounds = backgroundContext.SlideSearchBounds;
            var slideAnchor = backgroundContext.SlideAnchor;
            var samplePointOverride = backgroundContext.SamplePointOverride;

            // Check the backing shape itself first.
            var backingShapeBackground = GetBackgroundFromCandidateShape(
                shape,
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                searchBounds,
                slideAnchor,
                samplePointOverride: samplePointOverride);
            if (backingShapeBackground.HasValue)
            {
                return backingShapeBackground.Value;
            }

            // Then walk the backing shape's siblings behind it.
            var canonicalSiblingBackground = GetBackgroundFromCandidates(
                GetShapesBehindInSameContainer(shape, searchBounds),
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                searchBounds,
                slideAnchor,
                samplePointOverride: samplePointOverride);
            if (canonicalSiblingBackground.HasValue)
            {
                return canonicalSiblingBackground.Value;
            }

            // Then consult the underlying default-state shape.
            var defaultShapeBackground = GetBackgroundFromDefaultStateShape(
                shapeState,
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                backgroundContext);
            if (defaultShapeBackground.HasValue)
            {
                return defaultShapeBackground.Value;
            }

            // No rendered background found up the chain. Try the owning slide's layout shapes
            // behind the anchor, falling back to the slide's own fill.
            var slide = shape.Slide;
            if (slide is ISubSlide layerSlide)
            {
                var layoutBackground = TryGetBackgroundFromLayoutShapes(
                    layerSlide,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext);
                if (layoutBackground.HasValue)
                {
                    return layoutBackground.Value;
                }

                return GetCompositedLayerSlideBackground(
                    layerSlide,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext);
            }

            var layoutOwningSlideBackground = TryGetBackgroundFromLayoutShapes(
                slide,
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                backgroundContext);
            return layoutOwningSlideBackground.HasValue
                ? layoutOwningSlideBackground.Value
                : GetSlideBackgroundColor(
                    slide,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext.SamplePointOverride);
        }

        /// <summary>
        /// Applies only to checked buttons on a non-default state. Once that guard passes it always
        /// returns true, even if the background ends up null.
        /// </summary>
        private static bool TryGetBackgroundFromCheckedButtonStateOwner(
            IShape shape,
            DrawingTheme drawingTheme,
            System.Nullable<Color> foregroundBlended,
            IShape foregroundShapeForGradientSampling,
            BackgroundContext backgroundContext,
            out System.Nullable<Color> background)
        {
            background = default;

            if (shape is not ICheckedButtonBase ||
                shape.Slide is not IShapeState shapeState ||
                shapeState.IsDefault)
            {
                return false;
            }

            var backingShape = shapeState.Shape;
            if (backingShape == null)
            {
                return false;
            }

            var siblingBackground = GetBackgroundFromCandidates(
                GetShapesBehindInSameContainer(
                    backingShape,
                    backgroundContext.SlideSearchBounds),
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                backgroundContext.SlideSearchBounds,
                backgroundContext.SlideAnchor,
                backgroundContext.SamplePointOverride);
            if (siblingBackground.HasValue)
            {
                background = siblingBackground.Value;
                return true;
            }

            var parentBackground = GetBackgroundFromParentChain(
                backingShape,
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                backgroundContext.SlideSearchBounds,
                backgroundContext.SlideAnchor,
                backgroundContext.SamplePointOverride);
            if (parentBackground.HasValue)
            {
                background = parentBackground.Value;
                return true;
            }

            var defaultStateBackground = GetBackgroundFromDefaultStateShape(
                shapeState,
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                backgroundContext);
            if (defaultStateBackground.HasValue)
            {
                background = defaultStateBackground.Value;
                return true;
            }

            var slide = backingShape.Slide;
            if (slide is ISubSlide layerSlide)
            {
                var layoutBackground = TryGetBackgroundFromLayoutShapes(
                    layerSlide,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext);
                if (layoutBackground.HasValue)
                {
                    background = layoutBackground.Value;
                    return true;
                }

                background = GetCompositedLayerSlideBackground(
                    layerSlide,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext);
                return true;
            }

            var layoutOwningSlideBackground = TryGetBackgroundFromLayoutShapes(
                slide,
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                backgroundContext);
            background = layoutOwningSlideBackground.HasValue
                ? layoutOwningSlideBackground.Value
                : GetSlideBackgroundColor(
                    slide,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext.SamplePointOverride);

            return true;
        }

        /// <summary>
        /// Resolves the background behind a checked-state button: the state owner's backdrop on a
        /// non-default state, then what lies underneath, then the stored default appearance
        /// composited over its backdrop, and finally the slide background.
        /// </summary>
        private static bool TryGetBackgroundFromCheckedButtonRuntimeAppearance(
            IShape shape,
            DrawingTheme drawingTheme,
            System.Nullable<Color> foregroundBlended,
            IShape foregroundShapeForGradientSampling,
            BackgroundContext backgroundContext,
            out System.Nullable<Color> background)
        {
            background = default;

            if (shape is not ICheckedButtonBase)
            {
                return false;
            }

            // A non-default state has its backdrop resolved from the shape that owns the state,
            // which ends the search whether or not a color was found.
            if (shape.Slide is IShapeState shapeState &&
                !shapeState.IsDefault &&
                TryGetBackgroundFromCheckedButtonStateOwner(
                    shape,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    backgroundContext,
                    out background))
            {
                return true;
            }

            var underlyingBackground = GetBackgroundFromShapeUnderneath(
                shape,
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                backgroundContext);
            if (underlyingBackground.HasValue)
            {
                background = underlyingBackground.Value;
                return true;
            }

            var runtimeAppearance = GetStoredRuntimeAppearance(shape);
            if (runtimeAppearance != null)
            {
                var runtimeFill = GetSolidOrGradientFillBackground(
                    runtimeAppearance,
                    ResolveOwnerDrawingTheme(shape, backgroundContext.Slide, drawingTheme),
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    shape,
                    gradientBoundsOverride: null,
                    samplePointOverride: backgroundContext.LocalAnchor);
                if (runtimeFill.HasValue)
                {
                    background = CompositeShapeColorOverBackdrop(
                        runtimeFill.Value,
                        shape,
                        drawingTheme,
                        foregroundBlended,
                        foregroundShapeForGradientSampling,
                        backgroundContext);
                    return true;
                }
            }

            // This always returns true, so the general resolution path is never used for checked
            // buttons, even when the slide yields no color.
            background = GetResolvedSlideBackgroundAtPoint(
                backgroundContext,
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling);
            return true;
        }

        private static IAppearance GetStoredRuntimeAppearance(IShape shape)
        {
            // On a non-default state the stored appearance is the default state's appearance on
            // the owning shape.
            if (shape?.Slide is IShapeState shapeState && !shapeState.IsDefault)
            {
                return shapeState.Shape
                    ?.States
                    ?.Default
                    ?.DefaultShape
                    ?.InternalAppearance;
            }

            // A shape with states takes its default state's appearance and falls back to its own.
            if (shape is not null and { HasStates: true })
            {
                return shape.States?.Default?.DefaultShape?.InternalAppearance
                    ?? shape.InternalAppearance;
            }

            return shape?.InternalAppearance;
        }

        /// <summary>
        /// Walks the parent chain up to the configured hop limit, returning the first parent with a
        /// background painted behind the target anchor.
        /// </summary>
        /// <param name="shape">The shape whose ancestors should be searched.</param>
        /// <param name="drawingTheme">The active drawing theme.</param>
        /// <param name="foregroundBlended">The blended foreground color, if available.</param>
        /// <param name="foregroundShapeForGradientSampling">The foreground shape used for gradient sampling.</param>
        /// <param name="searchBounds">The bounds used to filter candidate shapes.</param>
        /// <returns>The first parent background encountered, if any.</returns>
        private static System.Nullable<Color> GetBackgroundFromParentChain(
            IShape shape,
            DrawingTheme drawingTheme,
            System.Nullable<Color> foregroundBlended,
            IShape foregroundShapeForGradientSampling,
            RectangleF searchBounds,
            System.Nullable<PointF> foregroundAnchor,
            System.Nullable<PointF> samplePointOverride)
        {
            var parent = shape?.Parent;
            int hops = 0;
            // The iterative walk is capped at MaxParentChainDepth so that parent cycles cannot
            // loop forever.
            while (parent != null && hops < MaxParentChainDepth)
            {
                // Only the parent's own fill counts, then the shapes behind the parent; the
                // parent's children sit at or above the shape being resolved.
                var parentBackground = GetBackgroundFromCandidateShape(
                    parent,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    searchBounds,
                    foregroundAnchor,
                    samplePointOverride,
                    searchChildren: false)
                    ?? GetBackgroundFromCandidates(
                        GetShapesBehindInSameContainer(parent, searchBounds),
                        drawingTheme,
                        foregroundBlended,
                        foregroundShapeForGradientSampling,
                        searchBounds,
                        foregroundAnchor,
                        samplePointOverride);
                if (parentBackground.HasValue)
                {
                    Color resolved = parentBackground.Value;
                    return resolved;
                }

                parent = parent.Parent;
                hops++;
            }

            return default(System.Nullable<System.Drawing.Color>);
        }

        /// <summary>
        /// Resolves the effective background for a shape that lives on a non-default state
        /// slide by consulting the wrapped shape's default-state shape.
        /// </summary>
        /// <remarks>
        /// Takes the default-state shape's appearance and composites its fill over the rest of
        /// its backdrop. Returns <c>null</c> when the state is the default one, when the
        /// default-state shape has no appearance, or when its painted bounds do not contain the
        /// local anchor, so callers fall through to the next backdrop source.
        /// </remarks>
        private static System.Nullable<Color> GetBackgroundFromDefaultStateShape(
            IShapeState shapeState,
            DrawingTheme drawingTheme,
            System.Nullable<Color> foregroundBlended,
            IShape foregroundShapeForGradientSampling,
            BackgroundContext backgroundContext)
        {
            if (shapeState.IsDefault)
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            var defaultShape = shapeState.Shape?.States?.Default?.DefaultShape;
            var appearance = defaultShape?.InternalAppearance;
            if (appearance == null)
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            var localAnchor = backgroundContext.LocalAnchor;

            var defaultShapeBounds = GetPaintBounds(
                defaultShape,
                Zaldaren.Drawing.Imaging.PaintState.Default);
            // The default-state fill is used only where it actually covers the local anchor.
            if (!ContainsAnchor(defaultShapeBounds, localAnchor))
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            var ownerDrawingTheme = ResolveOwnerDrawingTheme(
                defaultShape,
                defaultShape.Slide,
                drawingTheme);

            var defaultShapeColor = GetSolidOrGradientFillBackground(
                appearance,
                ownerDrawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                defaultShape,
                gradientBoundsOverride: defaultShapeBounds,
                samplePointOverride: localAnchor);
            if (!defaultShapeColor.HasValue)
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            return CompositeShapeColorOverBackdrop(
                defaultShapeColor.Value,
                defaultShape,
                drawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                backgroundContext);
        }

        /// <summary>
        /// Returns shapes behind the current shape in the same rendering container.
        /// </summary>
        /// <param name="currentShape">The shape whose siblings should be ordered behind it.</param>
        /// <param name="searchBounds">The bounds used to select candidate shapes.</param>
        /// <returns>The sibling shapes that render underneath the current shape.</returns>
        private static IEnumerable<IShape> GetShapesBehindInSameContainer(
            IShape currentShape,
            RectangleF searchBounds)
        {
            if (currentShape == null)
            {
                return Array.Empty<IShape>();
            }

            // Prefer the parent's children when the shape is attached to a parent.
            if (currentShape.Parent != null)
            {
                // Only siblings with a lower ZOrder that overlap the search bounds count. The
                // nearest one comes first.
                return currentShape.Parent.Children?
                    .AsReadOnly()
                    .Where(shape =>
                        !ReferenceEquals(shape, currentShape) &&
                        shape.ZOrder < currentShape.ZOrder &&
                        shape.Location.IntersectsWith(searchBounds))
                    .OrderByDescending(shape => shape.ZOrder)
                    ?? Enumerable.Empty<IShape>();
            }

            var slide = currentShape.Slide;
            if (slide == null)
            {
                return Array.Empty<IShape>();
            }

            return slide.Shapes?
                .Where(shape =>
                    !ReferenceEquals(shape, currentShape) &&
                    shape.ZOrder < currentShape.ZOrder &&
                    shape.Location.IntersectsWith(searchBounds))
                .OrderByDescending(shape => shape.ZOrder)
                ?? Enumerable.Empty<IShape>();
        }

        /// <summary>
        /// Computes a representative foreground anchor point for container traversal.
        /// </summary>
        /// <param name="foregroundShape">The foreground shape being tested.</param>
        /// <param name="foregroundBlended">The blended foreground color, if available.</param>
        /// <param name="horizontalAlignOverride">The effective horizontal alignment from the paragraph or the last applied run when it overrode the container's own alignment.</param>
        /// <returns>The anchor point to compare against underlying shape bounds.</returns>
        private static PointF GetForegroundAnchorPoint(
            IShape foregroundShape,
            System.Nullable<Color> foregroundBlended = default,
            System.Nullable<HorizontalAlign> horizontalAlignOverride = default)
        {
            if (foregroundShape is ITextBoxBase textBox)
            {
                try
                {
                    // LayoutBounds can throw before layout has run. Those expected exceptions fall
                    // back to the center of the shape bounds.
                    var layoutBounds = textBox.LayoutBounds;
                    if (layoutBounds.Width > 0 && layoutBounds.Height > 0)
                    {
                        var layoutBoundsF = new RectangleF(
                            layoutBounds.X,
                            layoutBounds.Y,
                            layoutBounds.Width,
                            layoutBounds.Height);
                        return GetAlignmentBiasedPointInRect(
                            layoutBoundsF,
                            horizontalAlignOverride ?? textBox.HorizontalAlign,
                            textBox.VerticalAlign,
                            textBox.RightToLeft,
                            foregroundBlended);
                    }
                }
                catch (Exception exception) when (IsExpectedEvaluationException(exception))
                {
                    // Fall through to shape-bounds center when layout bounds are not available yet.
                }
            }

            var bounds = foregroundShape.Location;
            return new PointF(
                bounds.Left + (bounds.Width * 0.5F),
                bounds.Top + (bounds.Height * 0.5F));
        }

        /// <summary>
        /// Maps a text block's own horizontal justification to the point-in-rect bias used to pick a
        /// background sample point, so a per-paragraph or per-run alignment override is reflected when
        /// the container's own <see cref="ITextBoxBase.HorizontalAlign"/> differs. Returns null when the
        /// block has no explicit alignment override or uses an alignment with no concrete analog.
        /// </summary>
        internal static System.Nullable<HorizontalAlign> GetHorizontalAlignOverride(IBlock block)
        {
            // Justification values with no mapping give null, so the container alignment is used.
            return (block?.Style?.Justification) switch
            {
                TextAlign.Left => HorizontalAlign.Left,
                TextAlign.Center => HorizontalAlign.Center,
                TextAlign.Right => HorizontalAlign.Right,
                TextAlign.Justify => HorizontalAlign.Justify,
                _ => default(System.Nullable<HorizontalAlign>)
            };
        }

        /// <summary>
        /// Keeps only the candidates whose bounds contain the foreground anchor, if one is given.
        /// </summary>
        /// <param name="candidates">The candidate shapes to filter.</param>
        /// <param name="foregroundAnchor">The foreground anchor point to test against shape bounds, if available.</param>
        /// <returns>The candidates containing the anchor, or all candidates when there is no anchor.</returns>
        private static System.Collections.Generic.IReadOnlyList<IShape> FilterCandidatesByAnchor(
            IEnumerable<IShape> candidates,
            PointF? foregroundAnchor)
        {
            var result = candidates?.ToList() ?? new List<IShape>();
            // With no anchor every candidate is kept. This matches ContainsAnchor, where a missing
            // anchor counts as contained.
            if (foregroundAnchor == null)
            {
                return result;
            }

            var anchor = foregroundAnchor.Value;
            return result
                .Where(candidate => candidate.Location.Contains(anchor))
                .ToList();
        }

        /// <summary>
        /// Tries to extract the slide background solid or gradient fill.
        /// </summary>
        private static System.Nullable<Color> GetSlideBackgroundColor(
            ISlideBase slide,
            DrawingTheme drawingTheme,
            System.Nullable<Color> foregroundBlended = default,
            IShape foregroundShapeForGradientSampling = null,
            System.Nullable<PointF> samplePointOverride = default)
        {
            var appearance = slide?.Appearance;
            if (appearance == null)
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            var ownerDrawingTheme = ResolveOwnerDrawingTheme(null, slide, drawingTheme);

            return GetSolidOrGradientFillBackground(
                appearance,
                ownerDrawingTheme,
                foregroundBlended,
                foregroundShapeForGradientSampling,
                null,
                slide.ViewPort,
                samplePointOverride);
        }

        /// <summary>
        /// Samples the rendered image of a picture-backed candidate shape at the target point.
        /// Converts the point into source-image pixel coordinates and reads a single pixel.
        /// </summary>
        /// <remarks>
        /// Returns <c>null</c> when there is no sample point, the picture bounds are empty, the
        /// shape has no rendered image, or the source pixel is fully transparent. Expected
        /// evaluation failures make the contrast result indeterminate.
        /// </remarks>
        private static System.Nullable<Color> SamplePictureShapeBackground(
            IPictureShape picture,
            RectangleF pictureBounds,
            System.Nullable<PointF> samplePoint)
        {
            // Sampling failures throw so the result is indeterminate, unlike gradients, which
            // quietly return null.
            if (!samplePoint.HasValue ||
                pictureBounds.Width <= 0 ||
                pictureBounds.Height <= 0)
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            try
            {
                return SamplePictureShapeBackgroundCore(
                    picture,
                    pictureBounds,
                    samplePoint.Value);
            }
            catch (Exception exception) when (IsExpectedEvaluationException(exception))
            {
                throw new ColorContrastIndeterminateException(
                    ContrastIndeterminateReason.UnsupportedBackgroundSampling);
            }
        }

        private static System.Nullable<Color> SamplePictureShapeBackgroundCore(
            IPictureShape picture,
            RectangleF pictureBounds,
            PointF samplePoint)
        {
            using (IImageContainer imageContainer = picture.GetImage())
            {
                var source = imageContainer?.Image;
                if (source == null || source.Width <= 0 || source.Height <= 0)
                {
                    return default(System.Nullable<System.Drawing.Color>);
                }

                var cropRect = new RectangleF(0, 0, source.Width, source.Height);
                if (picture.Cropped)
                {
                    cropRect = picture.CropRectangle;
                    var imageBounds = picture.ImageBounds;
                    if (imageBounds.Width > 0 && imageBounds.Height > 0)
                    {
                        var pixelUnit = GraphicsUnit.Pixel;
                        var sourceBounds = source.GetBounds(ref pixelUnit);
                        // The crop rectangle is in image-bounds units, so it is scaled to source
                        // pixels. Example: a 1000 px source with ImageBounds width 500 gives a
                        // scale of 2.
                        var sourceScaleX = sourceBounds.Width / imageBounds.Width;
                        var sourceScaleY = sourceBounds.Height / imageBounds.Height;
                        cropRect = new RectangleF(
                            cropRect.Left * sourceScaleX,
                            cropRect.Top * sourceScaleY,
                            cropRect.Width * sourceScaleX,
                            cropRect.Height * sourceScaleY);
                    }
                }

                // A degenerate or NaN crop falls back to the whole image. The negated comparisons
                // also catch NaN.
                if (!(cropRect.Width > 0) || !(cropRect.Height > 0))
                {
                    cropRect = new RectangleF(0, 0, source.Width, source.Height);
                }

                // The point is clamped to the picture's extent, so points outside it sample the
                // nearest edge.
                float normalizedX = Math.Min(
                    1F,
                    Math.Max(0F, (samplePoint.X - pictureBounds.Left) / pictureBounds.Width));
                float normalizedY = Math.Min(
                    1F,
                    Math.Max(0F, (samplePoint.Y - pictureBounds.Top) / pictureBounds.Height));

                int sampleX = (int)Math.Round(cropRect.Left + (cropRect.Width * normalizedX));
                int sampleY = (int)Math.Round(cropRect.Top + (cropRect.Height * normalizedY));

                // Rounding can land on Width or Height, so the index is clamped to the last valid
                // pixel.
                sampleX = Math.Min(source.Width - 1, Math.Max(0, sampleX));
                sampleY = Math.Min(source.Height - 1, Math.Max(0, sampleY));

                Bitmap bitmap = null;
                // Only a Bitmap created by this method is disposed. The source image belongs to
                // the image container.
                bool ownsBitmap = false;
                try
                {
                    if (source is Bitmap bitmapSource)
                    {
                        bitmap = bitmapSource;
                    }
                    else
                    {
                        bitmap = new Bitmap(source);
                        ownsBitmap = true;
                    }
                    var sampled = bitmap.GetPixel(sampleX, sampleY);
                    if (sampled.A == 0)
                    {
                        return default(System.Nullable<System.Drawing.Color>);
                    }
                    return sampled;
                }
                finally
                {
                    if (ownsBitmap)
                    {
                        bitmap.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether an exception is one that background evaluation is expected to tolerate.
        /// </summary>
        /// <param name="exception">The exception to classify.</param>
        /// <returns><c>true</c> for argument, external, invalid-operation, not-supported, and out-of-memory exceptions.</returns>
        internal static bool IsExpectedEvaluationException(Exception exception)
        {
            // Only these exception types are handled. Any other exception passes up to the caller.
            return exception is ArgumentException
                || exception is System.Runtime.InteropServices.ExternalException
                || exception is InvalidOperationException
                || exception is NotSupportedException
                || exception is OutOfMemoryException;
        }

        /// <summary>
        /// Selects the first candidate that yields a background color.
        /// </summary>
        /// <param name="candidates">The candidate shapes to inspect in z-order priority.</param>
        /// <param name="drawingTheme">The active drawing theme.</param>
        /// <param name="foregroundBlended">The blended foreground color, if available.</param>
        /// <param name="foregroundShapeForGradientSampling">The foreground shape used for gradient sampling.</param>
        /// <param name="searchBounds">The foreground shape bounds used to locate underlying candidates.</param>
        /// <param name="foregroundAnchor">The foreground anchor point to test against shape bounds, if available.</param>
        /// <param name="samplePointOverride">The color sampling point to use when the anchor point should not drive it.</param>
        /// <returns>A color sampled from a matching candidate shape.</returns>
        private static System.Nullable<Color> GetBackgroundFromCandidates(
            IEnumerable<IShape> candidates,
            DrawingTheme drawingTheme,
            System.Nullable<Color> foregroundBlended,
            IShape foregroundShapeForGradientSampling,
            RectangleF searchBounds,
            System.Nullable<PointF> foregroundAnchor,
            System.Nullable<PointF> samplePointOverride,
            ISet<IShape> compositingShapes = null)
        {
            var candidateList = candidates?.ToList() ?? new List<IShape>();
            if (candidateList.Count == 0)
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            var anchoredCandidates = FilterCandidatesByAnchor(candidateList, foregroundAnchor);
            // When no candidate covers the anchor, each one is sampled at the center of its
            // overlap with the search bounds.
            var candidatesToInspect = anchoredCandidates.Count > 0
                ? anchoredCandidates
                : candidateList;

            // Fall back to overlap sampling when no candidate contains the anchor.
            bool usedOverlapFallback = anchoredCandidates.Count == 0 && foregroundAnchor.HasValue;

            foreach (var candidate in candidatesToInspect)
            {
                PointF? effectiveAnchor = foregroundAnchor;
                PointF? effectiveSamplePointOverride = samplePointOverride;

                if (usedOverlapFallback)
                {
                    effectiveAnchor = GetOverlapSamplePoint(
                        GetPaintBounds(candidate, Zaldaren.Drawing.Imaging.PaintState.Default),
                        searchBounds);
                    effectiveSamplePointOverride = effectiveAnchor;
                }

                var background = GetBackgroundFromCandidateShape(
                    candidate,
                    drawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    searchBounds,
                    effectiveAnchor,
                    effectiveSamplePointOverride,
                    compositingShapes: compositingShapes);
                if (background.HasValue)
                {
                    Color resolved = background.Value;
                    return resolved;
                }
            }

            return default(System.Nullable<System.Drawing.Color>);
        }

        /// <summary>
        /// Extracts a background color from a candidate shape or a matching child in its subtree.
        /// </summary>
        /// <param name="candidate">The candidate shape to inspect.</param>
        /// <param name="drawingTheme">The active drawing theme.</param>
        /// <param name="foregroundBlended">The blended foreground color, if available.</param>
        /// <param name="foregroundShapeForGradientSampling">The foreground shape used for gradient sampling.</param>
        /// <param name="searchBounds">The foreground shape bounds used to locate underlying candidates.</param>
        /// <param name="foregroundAnchor">The foreground anchor point to test against shape bounds, if available.</param>
        /// <param name="samplePointOverride">The color sampling point to use when the anchor point should not drive it.</param>
        /// <param name="candidateDepth">The current group-candidate recursion depth.</param>
        /// <returns>The sampled background color from the candidate subtree.</returns>
        private static System.Nullable<Color> GetBackgroundFromCandidateShape(
            IShape candidate,
            DrawingTheme drawingTheme,
            System.Nullable<Color> foregroundBlended,
            IShape foregroundShapeForGradientSampling,
            RectangleF searchBounds,
            System.Nullable<PointF> foregroundAnchor,
            System.Nullable<PointF> samplePointOverride,
            int candidateDepth = 0,
            ISet<IShape> compositingShapes = null,
            bool searchChildren = true)
        {
            // The depth cap limits group nesting. Shapes already being composited are skipped to
            // avoid recursion through themselves.
            if (candidate == null || candidateDepth >= MaxParentChainDepth ||
                (compositingShapes != null &&
                    compositingShapes.Any(compositingShape =>
                        ReferenceEquals(compositingShape, candidate))))
            {
                return default(System.Nullable<System.Drawing.Color>);
            }

            // Resolve a candidate-specific drawing theme before inspecting its painted surface.
            var candidateDrawingTheme = ResolveOwnerDrawingTheme(
                candidate,
                candidate.Slide,
                drawingTheme);
            var candidateBounds = GetPaintBounds(
                candidate,
                Zaldaren.Drawing.Imaging.PaintState.Default);

            // Pictures are sampled before the generic appearance fill is inspected.
            if (candidate is Zaldaren.Design.Shapes.IPictureShape pictureCandidate &&
                ContainsAnchor(candidateBounds, foregroundAnchor))
            {
                var pictureBackground = SamplePictureShapeBackground(
                    pictureCandidate,
                    candidateBounds,
                    samplePointOverride ?? foregroundAnchor);
                if (pictureBackground.HasValue)
                {
                    return CompositeShapeColorOverBackdrop(
                        pictureBackground.Value,
                        candidate,
                        drawingTheme,
                        foregroundBlended,
                        foregroundShapeForGradientSampling,
                        BackgroundContext.For(candidate, searchBounds, foregroundAnchor),
                        compositingShapes);
                }
            }

            // Leaf shapes may still expose a solid or gradient fill before group traversal runs.
            if (candidate.Appearance != null && ContainsAnchor(candidateBounds, foregroundAnchor))
            {
                var candidateFill = GetSolidOrGradientFillBackground(
                    candidate.Appearance,
                    candidateDrawingTheme,
                    foregroundBlended,
                    foregroundShapeForGradientSampling,
                    candidate,
                    gradientBoundsOverride: candidateBounds,
                    samplePointOverride: samplePointOverride ?? foregroundAnchor);
                if (candidateFill.HasValue)
                {
                    return CompositeShapeColorOverBackdrop(
                        candidateFill.Value,
                        candidate,
                        drawingTheme,
                        foregroundBlended,
                        foregroundShapeForGradientSampling,
                        BackgroundContext.For(candidate, searchBounds, foregroundAnchor),
                        compositingShapes);
                }
            }

            // Empty groups are not resolved because they render no backdrop.
            if (searchChildren && candidate is Zaldaren.Design.Shapes.IGroup && candidate.HasChildren)
            {
                var childCandidates = candidate.Children.AsReadOnly()
                    .Where(child => child.Location.IntersectsWith(searchBounds))
                    .OrderByDescending(child => child.ZOrder)
                    .ToList();

                var anchoredChildren = FilterCandidatesByAnchor(childCandidates, foregroundAnchor);
                var childrenToInspect = anchoredChildren.Count > 0
                    ? anchoredChildren
                    : childCandidates;
                bool usedOverlapFallback = anchoredChildren.Count == 0 &&
                    foregroundAnchor.HasValue;

                foreach (var child in childrenToInspect)
                {
                    PointF? effectiveAnchor = foregroundAnchor;
                    PointF? effectiveSamplePointOverride = samplePointOverride;

                    if (usedOverlapFallback)
                    {
                        effectiveAnchor = GetOverlapSamplePoint(
                            GetPaintBounds(child, Zaldaren.Drawing.Imaging.PaintState.Default),
                            searchBounds);
                        effectiveSamplePointOverride = effectiveAnchor;
                    }

                    // Children are resolved with the group's theme as the fallback.
                    var childBackground = GetBackgroundFromCandidateShape(
                        child,
                        candidateDrawingTheme,
                        foregroundBlended,
                        foregroundShapeForGradientSampling,
                        searchBounds,
                        effectiveAnchor,
                        effectiveSamplePointOverride,
                        candidateDepth: candidateDepth + 1,
                        compositingShapes);
                    if (childBackground.HasValue)
                    {
                        Color resolved = childBackground.Value;
                        return resolved;
                    }
                }
            }

            return default(System.Nullable<System.Drawing.Color>);
        }

        /// <summary>
        /// Resolves the active drawing theme for a shape or slide-owned render pass.
        /// </summary>
        private static Zaldaren.Drawing.Theme.DrawingTheme ResolveOwnerDrawingTheme(
            IShape ownerShape,
            ISlideBase ownerSlide,
            Zaldaren.Drawing.Theme.DrawingTheme fallbackDrawingTheme)
        {
            // The shape's theme comes first, then the slide's, then the caller's.
            return ownerShape?.DrawingTheme ??
                ownerSlide?.DrawingTheme ??
                fallbackDrawingTheme;
        }

    }

}
