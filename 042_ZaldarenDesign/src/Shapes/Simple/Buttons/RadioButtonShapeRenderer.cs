/*
 * Draws a radio-button shape in two ways: as vector data through AddVectorData, and as a GDI+
 * raster paint through OnPaintAppearance, which calls the static DrawRadioButton. Both build a
 * square glyph whose size comes from GetRadioSize, using the style and the smaller side of the
 * bounds. The glyph sits at RadioLeftMargin, moved left by its own size for right-to-left shapes,
 * and is centred vertically. Per-style ellipses, overlays and rings are then drawn according to
 * the checked and hover state. The shape's outline is a rounded rectangle one unit larger than the
 * bounds, built the same way by AddToPath and OnPaintAppearance. QuickStyleToRadioStyle maps a
 * quick style's Guid to one of four styles.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Shapes.Simple.Buttons;

/// <summary>
/// Renderer for a radio-button shape with no adjustment handles; all state handling comes from the
/// checked-button base and the IRadioButtonShape it renders.
/// </summary>
[Serializable]
public sealed class RadioButtonShapeRenderer : CheckedButtonShapeRenderer
{
    /// <summary>
    /// Each constructor only forwards to the base: from a shape, as a copy of another renderer,
    /// from an XML element, or for runtime serialization.
    /// </summary>
    public RadioButtonShapeRenderer(IShape shape) : base(shape)
    {
    }

    public RadioButtonShapeRenderer(RadioButtonShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public RadioButtonShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }    
    
    /// <summary>
    /// Private constructor that the serialization runtime calls when it rebuilds a [Serializable]
    /// object from SerializationInfo.
    /// </summary>
    private RadioButtonShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context){}

    /// <summary>
    /// Element name used for this renderer when it is written to or read from XML, exposed through
    /// XName below.
    /// </summary>
    public const string LocalName = "radio";

    protected override XName XName => LocalName;
    /// <summary>
    /// The empty array means no handle points are offered, so the radio shape cannot be reshaped by
    /// handles.
    /// </summary>
    public override PointF[] GetHandlePoints(RectangleF r) => [];

    /// <summary>
    /// Handle hit tests always fail, to match the empty handle list.
    /// </summary>
    protected override bool HandleContains(int x, int y) => false;

    /// <summary>
    /// Intentionally ignores handle moves, since no handles exist.
    /// </summary>
    protected override void SetHandlePos(RectangleF r, PointF p)
    {

    }

    /// <summary>
    /// Builds the hit and outline path for the whole shape. OnPaintAppearance repeats the same +1
    /// size and rounding argument of 20, so the painted frame and this path line up.
    /// </summary>
    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        // Normalizing first keeps the width and height additions below working on a rectangle with
        // a positive size.
        var r = bounds.NormalizeRectangle();
        r.Width += 1;
        r.Height += 1;
        // The temporary rounded path is disposed once its figure has been appended to the caller's
        // path; true connects it to the current figure.
        using (var rounded = r.GetRoundedPath(20))
            path.AddPath(rounded, true);
    }

    /// <summary>
    /// Emits the radio glyph as vector drawing commands into e.VectorData, mirroring the raster
    /// logic of DrawRadioButton but with its own insets per style.
    /// </summary>
    public override void AddVectorData(VectorDataArgs e)
    {
        var vectorShape = e.StageObject as bwVectorShape;
        var shape = this.TopLevelShape<IRadioButtonShape>();
        // Converts the adornment flags (checked, hover and so on) into DrawItemState bits that the
        // style branches test.
        var drawState = ((ICheckedButtonBase)shape).GetDrawItemStateFromAdornment(e.Adornment);
        // Vectored shapes first get the hover fill and the base vector data, so the radio glyph is
        // layered on top of them.
        if (Shape.IsVectored)
        {
            AddFillUnderHover(e, drawState, shape, vectorShape);
            base.AddVectorData(e);
        }
        var radioStyle = shape.Style;
        // Just to make sure we don't overlap the text, we
        // need to adjust the checkbox to the left by its own width.
        var vectorData = e.VectorData;
        var bounds = e.Bounds.NormalizeRectangle();
        var r = bounds;
        // For example, Style1 inside 200x20 bounds gives Math.Min(23, 20) = 20, so the glyph never
        // exceeds the shorter side.
        var radioSize = GetRadioSize(radioStyle, (int)Math.Min(r.Width, r.Height));
        var radioLeftMargin = shape.RadioLeftMargin;
        // In right-to-left layout the margin marks the glyph's right edge, so the glyph starts
        // radioSize before it; a margin of 4 with size 23 gives -19.
        if (shape.RightToLeft)
        {
            radioLeftMargin -= radioSize;
        }

        // Clears any line style left by the base call so the radio shapes start without a stroke.
        vectorData.ClearLineStyle();
        // Adjust the frame the same way we do when painting a button.
        var buttonAppearanceState = new ButtonAppearanceState(e.ShapeState, e.Adornment);
        var a = buttonAppearanceState.Appearance;
        // The check and dot colour comes from the appearance's fore colour, resolved against the
        // vector shape's theme.
        Color checkTextColor = a.GetForeColorValue(vectorShape.DrawingTheme);
        r = bounds;
        // Vertical centring: bounds 30 high with a 23-unit glyph puts the top at 3.5.
        r = new RectangleF(r.Left + radioLeftMargin,
            r.Top + (r.Height - radioSize) / 2,
            radioSize, radioSize);
        var drawingTheme = e.StageObject.DrawingTheme;
        // Starts with every appearance draw state; while hovered, the luminance part is removed
        // before SetAppearance applies the look.
        var luminance = AppearanceDrawState.All;
        if ((drawState & DrawItemState.HotLight) > 0)
            luminance &= ~AppearanceDrawState.Luminance;
        switch (radioStyle)
        {
            // Draw a regular round radio button.
            case RadioButtonStyle.Style1:
                {
                    // Outline thickness scales with the glyph; at size 23 it is about 2.65, which
                    // step 123 uses to size the inner disc.
                    var outlineWidth = radioSize * 0.115384616f;
                    // Adjust the center of the radio differently to the outline/glow
                    r = new RectangleF(r.Left + (r.Width - radioSize) / 2f,
                        r.Top + (r.Height - radioSize) / 2f, radioSize,
                        radioSize);
                    // Opens a new vector shape with a fill per path, so each ellipse below can
                    // take its own fill.
                    vectorData.CreateShape(fillPerPath: true);
                    // Applies the appearance fill and line to this shape, limited by the luminance
                    // mask worked out above.
                    a.SetAppearance(e.Service, vectorShape, e.VectorData, bounds, luminance, r, 0f,
                        true);

                    // Apply shadow glow filter.
                    if ((drawState & DrawItemState.HotLight) > 0 && a.GlowType != GlowType.None)
                    {
                        // The hover glow becomes a shadow: a glow alpha of 128 gives an opacity of
                        // (int)(100 * 128 / 255) = 50, and a GlowSpread of 4 gives a blur of 6.
                        var glowColor = a.GlowColor.ToColor(drawingTheme);
                        var colorRgb = glowColor.ToRgb();
                        var blur = (int)Math.Round(a.GlowSpread * 1.5f);
                        vectorData.CreateShapeShadow(0, 0, colorRgb,
                            (int)(100f * (glowColor.A / 255f)), blur, blur);
                    }

                    // Draw outline as darker color.
                    vectorData.DrawEllipse(r);
                    // Draw primary fill as background color.
                    var outlineArea = r;
                    // Shrinks by twice the truncated outline width: 23 minus (int)5.3 = 18,
                    // leaving a ring between the outer and inner ellipses.
                    radioSize -= (int)(outlineWidth * 2);
                    // Re-centres the smaller disc inside the outer one; going from 23 to 18 shifts
                    // it 2.5 units on each side.
                    r = new RectangleF(r.Left + (r.Width - radioSize) / 2f,
                        r.Top + (r.Height - radioSize) / 2f, radioSize,
                        radioSize);
                    // The inner disc is filled without a stroke; the light outline is drawn
                    // separately afterwards.
                    vectorData.ClearLineStyle();
                    // The reflected gradient overlay is added only for solid fills.
                    if (a.FillType == FillType.Solid)
                        GradientOverlay.SetLinearOverlayFill(vectorData, r,
                            a.SolidFill.Color.ToColor(drawingTheme), 0.15f,
                            true, BlendMode.Exclusion, GradientStyle.Reflected, false);
                    vectorData.DrawEllipse(r);
                    vectorData.EndFill();
                    // Draw primary outline as inner colour disc based on forecolor.
                    var primaryOutlineColor = Color.FromArgb(191, Color.White);
                    vectorData.SetLineStyle(1, primaryOutlineColor,
                        eLineCapType.round, eLineJoinType.miter,
                        eLineScaleMode.normal);

                    vectorData.DrawEllipse(r);
                    // Restores the outer rectangle so the check dot is inset from the full glyph
                    // and not from the inner disc.
                    r = outlineArea;
                    // Draw selected check.
                    if ((drawState & DrawItemState.Checked) != 0)
                    {
                        // The check dot is 5 units in from each side; a 23-unit glyph gives a
                        // 13-unit dot.
                        r.Inflate(-5, -5);

                        // A faint dark stroke outlines the check dot.
                        vectorData.SetLineStyle(1,
                            Color.FromArgb(63, Color.Black),
                            eLineCapType.round, eLineJoinType.miter,
                            eLineScaleMode.normal);

                        GradientOverlay.SetLinearOverlayFill(vectorData, r,
                            checkTextColor, 0.25f, false, BlendMode.Exclusion, GradientStyle.Reflected, false);

                        vectorData.DrawEllipse(r);
                        vectorData.EndFill();
                    }
                }
                break;
            // Style2 is a disc that is filled with the fore colour when checked, with a ring on
            // top.
            case RadioButtonStyle.Style2:
                r = new RectangleF(r.Left + (r.Width - radioSize) / 2f,
                    r.Top + (r.Height - radioSize) / 2f, radioSize, radioSize);
                // Rounds to whole units so the ellipses fall on pixel edges.
                r = System.Drawing.Rectangle.Round(r);
                vectorData.CreateShape(fillPerPath: true);
                a.SetAppearance(e.Service, vectorShape, e.VectorData, bounds, luminance, r, 0f,
                    true);

                // Apply shadow glow filter.
                if ((drawState & DrawItemState.HotLight) > 0 && a.GlowType != GlowType.None)
                {
                    var glowColor = a.GlowColor.ToColor(drawingTheme);
                    var colorRgb = glowColor.ToRgb();
                    var blur = (int)Math.Round(a.GlowSpread * 1.5f);
                    vectorData.CreateShapeShadow(0, 0, colorRgb,
                        (int)(100f * (glowColor.A / 255f)), blur, blur);
                }

                // Draw outline as darker color.
                vectorData.DrawEllipse(r);
                // The inner area is inset by half the line width minus 1; a line width of 4 insets
                // by 1, and a width below 2 gives a negative inset that grows the rectangle.
                if (a.LineType != LineType.None)
                {
                    var borderWidth = a.LineStyle.LineWidth / 2f - 1;
                    r.Inflate(-borderWidth, -borderWidth);
                    r = System.Drawing.Rectangle.Round(r);
                }

                // The ring colour depends on the state: translucent black over a checked fill,
                // white over an unchecked one.
                Color outerColour;
                if ((drawState & DrawItemState.Checked) != 0)
                {
                    vectorData.ClearLineStyle();
                    vectorData.StartSolidFill(checkTextColor);
                    vectorData.DrawEllipse(r);
                    vectorData.EndFill();

                    // A 0.4 reflected overlay over the checked fill gives it shading.
                    GradientOverlay.SetLinearOverlayFill(vectorData, r, checkTextColor,
                        0.4f, false, BlendMode.Exclusion, GradientStyle.Reflected, false);
                    outerColour = Color.FromArgb(51, Color.Black);
                }
                else
                {
                    // Unchecked, the inner disc gets the appearance's solid fill colour as a
                    // full-strength overlay.
                    GradientOverlay.SetLinearOverlayFill(vectorData, r,
                        a.SolidFill.Color.ToColor(drawingTheme), 1f, true,
                        BlendMode.Exclusion, GradientStyle.Reflected, false);
                    outerColour = Color.White;
                }

                vectorData.SetLineStyle(1, outerColour,
                    eLineCapType.round, eLineJoinType.miter,
                    eLineScaleMode.normal);
                // Add a ring to the button.
                vectorData.DrawEllipse(r);
                break;

            // Styles 3 and 4 share their drawing and differ only in how far the checked rings are
            // inset.
            case RadioButtonStyle.Style3 or RadioButtonStyle.Style4:
            {
                r = System.Drawing.Rectangle.Round(new RectangleF(r.Left + (r.Width - radioSize) / 2f,
                    r.Top + (r.Height - radioSize) / 2f, radioSize,
                    radioSize));

                vectorData.CreateShape(fillPerPath: true);

                a.SetAppearance(e.Service, vectorShape, e.VectorData, bounds, luminance, r, 0f,
                    true);

                // Apply shadow glow filter.
                if ((drawState & DrawItemState.HotLight) > 0 && a.GlowType != GlowType.None)
                {
                    var glowColor = a.GlowColor.ToColor(drawingTheme);
                    var colorRgb = glowColor.ToRgb();
                    var blur = (int)Math.Round(a.GlowSpread * 1.5f);
                    vectorData.CreateShapeShadow(0, 0, colorRgb,
                        (int)(100f * (glowColor.A / 255f)), blur, blur);
                }

                // Draws the base disc with the appearance from SetAppearance and closes its fill
                // before the rings are added.
                vectorData.DrawEllipse(r);
                vectorData.EndFill();

                // Pulls everything in by one unit so the rings stay inside the base disc.
                r.Inflate(-1, -1);

                // Draw ring around button.
                var outlineColor = Color.FromArgb(127, Color.White);
                // The light outline ring is drawn only when the appearance has a line, inset by
                // half its width to sit inside it.
                if (a.LineType != LineType.None)
                {
                    var borderWidth = a.LineStyle.LineWidth / 2f;
                    var outlineRect = r;
                    outlineRect.Inflate(-borderWidth, -borderWidth);
                    vectorData.SetLineStyle(1, outlineColor,
                        eLineCapType.round, eLineJoinType.miter,
                        eLineScaleMode.normal);
                    vectorData.DrawEllipse(outlineRect);
                }

                // Checked rings: Style3 insets 4 more units (5 from the disc edge) and Style4 only
                // 1 more, leaving a larger centre.
                if ((drawState & DrawItemState.Checked) != 0)
                {
                    if (radioStyle == RadioButtonStyle.Style3)
                    {
                        r.Inflate(-4, -4);
                    }
                    else
                    {
                        r.Inflate(-1, -1);
                    }

                    // Draw second ring  
                    vectorData.SetLineStyle(1, Color.White,
                        eLineCapType.round, eLineJoinType.miter,
                        eLineScaleMode.normal);
                    // White ring at the check edge, drawn before the gradient fill and again after
                    // it at step 274.
                    vectorData.DrawEllipse(r);

                    // Draw gradient overlap
                    GradientOverlay.SetLinearOverlayFill(vectorData, r,
                        checkTextColor, 0.25f, false,
                        BlendMode.Exclusion, GradientStyle.Reflected, false);
                    vectorData.DrawEllipse(r);
                    vectorData.EndFill();

                    // Draw third ring
                    r.Inflate(-1, -1);
                    // A final dark translucent ring one unit further in frames the check.
                    vectorData.SetLineStyle(1, Color.FromArgb(63, Color.Black),
                        eLineCapType.round, eLineJoinType.miter,
                        eLineScaleMode.normal);
                    vectorData.DrawEllipse(r);
                }
            }
                break;
        }

        // Draw review highlight rectangle.
        if ((e.Adornment & ShapeStateAdornment.Review) > 0)
        {
            // Review mode adds a check marker over the whole bounds, drawn by the button
            // renderer's shared helper.
            ButtonShapeRenderer.AddReviewCheck(bounds, vectorData, shape);
        }
    }

    /// <summary>
    /// Raster paint of the radio shape: it paints the rounded frame, works out state and
    /// appearance, draws the glyph and stores the outline path.
    /// </summary>
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        // When the paint comes from a metafile state, its adornment and appearance take priority;
        // otherwise the state comes from a named shape state.
        var state = e.Tag as MetafileState;
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

        // filling in the background this time instead
        var r = e.Bounds.NormalizeRectangle();
        var bounds = r;
        var radioButtonShape = this.Shape as IRadioButtonShape;
        var radioStyle = radioButtonShape.Style;
        var radioSize = GetRadioSize(radioStyle, (int)Math.Min(r.Width, r.Height));
        var radioLeftMargin = radioButtonShape.RadioLeftMargin;
        if (radioButtonShape.RightToLeft)
        {
            radioLeftMargin -= radioSize;
        }

        // Just to make sure we don't overlap the text, we
        // need to adjust the checkbox to the left by its own width.
        var drawItemState = DrawItemState.None;
        var paintShapeAdornment = ShapeStateAdornment.None;
        // Adornment flags map to draw-state bits. Checked is left out during design paints, so the
        // designer always shows the unchecked look.
        if (state != null)
        {
            if ((state.Adornment & ShapeStateAdornment.Checked) != 0 &&
                !e.Contains(PaintState.Design))
            {
                drawItemState |= DrawItemState.Checked;
            }

            if ((state.Adornment & ShapeStateAdornment.Hover) !=
                0)
            {
                drawItemState |= DrawItemState.HotLight;
            }

            if ((state.Adornment & ShapeStateAdornment.Disabled) != 0)
            {
                drawItemState |= DrawItemState.Disabled;
            }

            paintShapeAdornment = state.Adornment;
        }
        else
        {
            // Looks for a state in order: the paint tag, then the slide, then the shape's editing
            // context. The first one that is not null wins.
            var stateInfo = e.Tag as IShapeStateInfo ?? Shape.Slide as IShapeStateInfo ??
                Shape.EditingContextState;
            if (stateInfo != null)
            {
                // States are matched only by exact name; any other name leaves drawItemState at
                // None.
                if (stateInfo.Name == "Selected" &&
                    !e.Contains(PaintState.Design))
                {
                    drawItemState |= DrawItemState.Checked;
                }

                if (stateInfo.Name == "Hover")
                {
                    drawItemState |= DrawItemState.HotLight;
                }

                if (stateInfo.Name == "Disabled")
                {
                    drawItemState |= DrawItemState.Disabled;
                }
            }
        }

        // The shape itself can still adjust the computed draw state before it is used.
        drawItemState = ((ICheckedButtonBase)radioButtonShape).GetDrawItemState(drawItemState);

        var a = this.Shape.Appearance;
        if (state != null)
        {
            a = state.Appearance;
        }

        // The same +1 size and rounding as AddToPath, so the painted frame matches the hit path.
        r.Width += 1;
        r.Height += 1;
        var path = r.GetRoundedPath(20);
        FillAndOutlinePath(e, path, bounds);
        // Thumbnails show only the frame; the path is disposed because it is not handed to SetPath
        // on this branch.
        if (e.Contains(PaintState.Thumbnail))
        {
            path.Dispose();
            return;
        }

        // Overide tha appearance with the state info.
        a = radioButtonShape.GetButtonAppearanceFromPaintState(e.PaintState);

        var packageState = e.Tag as IShapeState;

        if (packageState != null)
        {
            var radioButtonShape2 = packageState.DefaultShape as IRadioButtonShape;
            if (radioButtonShape2 != null)
            {
                a = radioButtonShape2.GetButtonAppearanceFromPaintState(e.PaintState);
            }
        }

        if (state != null)
        {
            var buttonAppearanceState = new ButtonAppearanceState(state.ShapeState, paintShapeAdornment);
            a = buttonAppearanceState.Appearance;
        }

        // Places the glyph the same way AddVectorData does: at the margin, centred vertically.
        r = bounds;
        r = new RectangleF(r.Left + radioLeftMargin,
            r.Top + (r.Height - radioSize) / 2,
            radioSize, radioSize);
        DrawRadioButton(e.Graphics, drawItemState, r, a, e.DrawingTheme, radioStyle,
            e.PaintState);
        // The review image is drawn at x = 2 and centred vertically in the bounds; the using block
        // disposes it after drawing.
        if (state is not null && (state.Adornment & ShapeStateAdornment.Review) > 0)
        {
            using (var image = StockResources.GetImage(StockImages.ReviewCheck))
                e.Graphics.DrawImage(image, new System.Drawing.Rectangle(2, (int)((bounds.Height - image.Height) / 2), image.Width,
                    image.Height));
        }

        // The path is transformed to the paint bounds and kept by SetPath rather than disposed
        // here.
        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    /// <summary>
    /// Gets the appropriate radio button size.
    /// </summary>
    public static int GetRadioSize(RadioButtonStyle radioStyle, int maxSize)
    {
        // Fixed glyph size per style, with 16 for any other value. The result is capped by
        // maxSize, so Style3 in bounds 20 high gives 20.
        var radioSize = 16;
        if (radioStyle == RadioButtonStyle.Style1)
            radioSize = 23;
        else if (radioStyle == RadioButtonStyle.Style2)
            radioSize = 25;
        else if (radioStyle == RadioButtonStyle.Style3)
            radioSize = 26;
        else if (radioStyle == RadioButtonStyle.Style4)
            radioSize = 12;
        return Math.Min(radioSize, maxSize);
    }

    /// <summary>
    /// Each style has ten matching quick-style Guids. A Guid that matches none of them falls back
    /// to Style1, the same as an explicit Style1 match.
    /// </summary>
    public static RadioButtonStyle QuickStyleToRadioStyle(IQuickStyle quickStyle)
    {
        // Determine radio style from the quickstyle.
        if (quickStyle.Guid == QuickStyles.RadioStyle1Dark1 ||
            quickStyle.Guid == QuickStyles.RadioStyle1Light1 ||
            quickStyle.Guid == QuickStyles.RadioStyle1Accent1 ||
            quickStyle.Guid == QuickStyles.RadioStyle1Accent2 ||
            quickStyle.Guid == QuickStyles.RadioStyle1Accent3 ||
            quickStyle.Guid == QuickStyles.RadioStyle1Accent4 ||
            quickStyle.Guid == QuickStyles.RadioStyle1Accent5 ||
            quickStyle.Guid == QuickStyles.RadioStyle1Accent6 ||
            quickStyle.Guid == QuickStyles.RadioStyle1Custom1 ||
            quickStyle.Guid == QuickStyles.RadioStyle1Custom2)
            return RadioButtonStyle.Style1;
        // Style2 Guids.
        if (quickStyle.Guid == QuickStyles.RadioStyle2Dark1 ||
            quickStyle.Guid == QuickStyles.RadioStyle2Light1 ||
            quickStyle.Guid == QuickStyles.RadioStyle2Accent1 ||
            quickStyle.Guid == QuickStyles.RadioStyle2Accent2 ||
            quickStyle.Guid == QuickStyles.RadioStyle2Accent3 ||
            quickStyle.Guid == QuickStyles.RadioStyle2Accent4 ||
            quickStyle.Guid == QuickStyles.RadioStyle2Accent5 ||
            quickStyle.Guid == QuickStyles.RadioStyle2Accent6 ||
            quickStyle.Guid == QuickStyles.RadioStyle2Custom1 ||
            quickStyle.Guid == QuickStyles.RadioStyle2Custom2)
            return RadioButtonStyle.Style2;
        // Style3 Guids.
        if (quickStyle.Guid == QuickStyles.RadioStyle3Dark1 ||
            quickStyle.Guid == QuickStyles.RadioStyle3Light1 ||
            quickStyle.Guid == QuickStyles.RadioStyle3Accent1 ||
            quickStyle.Guid == QuickStyles.RadioStyle3Accent2 ||
            quickStyle.Guid == QuickStyles.RadioStyle3Accent3 ||
            quickStyle.Guid == QuickStyles.RadioStyle3Accent4 ||
            quickStyle.Guid == QuickStyles.RadioStyle3Accent5 ||
            quickStyle.Guid == QuickStyles.RadioStyle3Accent6 ||
            quickStyle.Guid == QuickStyles.RadioStyle3Custom1 ||
            quickStyle.Guid == QuickStyles.RadioStyle3Custom2)
            return RadioButtonStyle.Style3;
        // Style4 Guids.
        if (quickStyle.Guid == QuickStyles.RadioStyle4Dark1 ||
            quickStyle.Guid == QuickStyles.RadioStyle4Light1 ||
            quickStyle.Guid == QuickStyles.RadioStyle4Accent1 ||
            quickStyle.Guid == QuickStyles.RadioStyle4Accent2 ||
            quickStyle.Guid == QuickStyles.RadioStyle4Accent3 ||
            quickStyle.Guid == QuickStyles.RadioStyle4Accent4 ||
            quickStyle.Guid == QuickStyles.RadioStyle4Accent5 ||
            quickStyle.Guid == QuickStyles.RadioStyle4Accent6 ||
            quickStyle.Guid == QuickStyles.RadioStyle4Custom1 ||
            quickStyle.Guid == QuickStyles.RadioStyle4Custom2)
            return RadioButtonStyle.Style4;
        // Default for unrecognized quick styles.
        return RadioButtonStyle.Style1;
    }

    /// <summary>
    /// Draws the radio glyph with GDI+ into bounds, which should already be the glyph square; a
    /// null appearance draws nothing.
    /// </summary>
    public static void DrawRadioButton(Graphics g, DrawItemState state,
        RectangleF bounds, IAppearance a, DrawingTheme drawingTheme, RadioButtonStyle style,
        PaintState paintState = PaintState.Default)
    {
        if (a == null)
            return;
        g.SmoothingMode = SmoothingMode.AntiAlias;
        // Applies the appearance's colour scheme override to the theme before any colour is
        // resolved.
        drawingTheme = drawingTheme.UpdateColorScheme(a.ColorSchemeOverride);
        Color checkTextColor =
            a.ForeColor.ToColor(drawingTheme);
        // Paint arguments built from the updated theme so that a.Paint resolves colours the same
        // way.
        var e = new PaintLayerEventArgs(drawingTheme);
        using var path = new GraphicsPath();
        var r = bounds;
        // Uses the smaller side, so rectangular bounds get a centred square glyph.
        var radioSize = (float)Math.Min(r.Width, r.Height);
        // Is a regular round radio button?
        if (style == RadioButtonStyle.Style1)
        {
            // Adjust the center of the radio differently to the outline/glow
            r = new RectangleF(r.Left + (r.Width - radioSize) / 2f,
                r.Top + (r.Height - radioSize) / 2f, radioSize, radioSize);
            path.AddEllipse(r);

            // Fill and line are painted separately so the overlay at 508 sits between them, under
            // the outline.
            a.Paint(e, g, bounds, path, 0, AppearanceDrawState.Fill);
            if (a.FillType == FillType.Solid)
            {
                GradientOverlay.PaintLinearOverlayFill(g, path, r,
                    a.SolidFill.Color.ToColor(e.DrawingTheme), 0.15f, 1, true,
                    BlendMode.Exclusion, GradientStyle.Reflected);
            }

            a.Paint(e, g, bounds, path, 0, AppearanceDrawState.Line);
            // Draw a light inner outline.
            if (a.LineType != LineType.None)
            {
                // Light inner outline inset by half the line width, drawn only when a line exists.
                using var outlinePen = new Pen(Color.FromArgb(191, Color.White)) { Alignment = PenAlignment.Center };
                using var outlinePath = new GraphicsPath();
                var borderWidth = a.LineStyle.LineWidth / 2f;
                var outlineRect = r;
                outlineRect.Inflate(-borderWidth, -borderWidth);
                outlinePath.AddEllipse(outlineRect);
                g.DrawPath(outlinePen, outlinePath);
            }

            // Draw primary outline as inner colour disc based on forecolor.
            if ((state & DrawItemState.Checked) != 0)
            {
                // The check dot is inset 5 units on each side, as in the vector Style1.
                r.Inflate(-5, -5);
                using (var checkPath = new GraphicsPath())
                {
                    checkPath.AddEllipse(r);
                    using (var fillCheckBrush = new SolidBrush(checkTextColor))
                        g.FillPath(fillCheckBrush, checkPath);

                    GradientOverlay.PaintLinearOverlayFill(g, checkPath, r,
                        checkTextColor, 0.25f, 1, false,
                        BlendMode.Exclusion, GradientStyle.Reflected);
                    using var checkPen = new Pen(Color.FromArgb(63, Color.Black)) { Alignment = PenAlignment.Center };
                    g.DrawPath(checkPen, checkPath);
                }

                // Gloss: an arc from 180 degrees sweeping 180 covers the top half of the dot.
                using var gp = new GraphicsPath();
                gp.AddArc(r, 180, 180);
                r.Inflate(1, 1);
                // The gradient rectangle is grown by 1, then halved in height; a 13-unit dot gives
                // 15, then 7.5, so the gloss fades out by the middle.
                r.Height -= r.Height / 2; // make gloss half visible.
                using var linearBrush = new LinearGradientBrush(r, Color.FromArgb(140, Color.White),
                    Color.Transparent, LinearGradientMode.Vertical);
                using var glossPen = new Pen(linearBrush, 2) { Alignment = PenAlignment.Center };
                g.DrawPath(glossPen, gp);
            }
        }
        else if (style == RadioButtonStyle.Style2)
        {
            // Style2 fills the whole disc with every appearance draw state, then works on an inner
            // ellipse.
            r = new RectangleF(r.Left + (r.Width - radioSize) / 2f,
                r.Top + (r.Height - radioSize) / 2f, radioSize, radioSize);
            path.AddEllipse(r);
            a.Paint(e, g, bounds, path, 0, AppearanceDrawState.All);
            using var innerPath = new GraphicsPath();
            // Without a line the inner ellipse equals the outer one; with a line it is inset by
            // half the width minus 1.
            var borderWidth = 0f;
            if (a.LineType != LineType.None)
            {
                borderWidth = a.LineStyle.LineWidth / 2f - 1;
            }

            r.Inflate(-borderWidth, -borderWidth);
            innerPath.AddEllipse(r);

            // Draw primary outline as inner colour disc based on forecolor.
            var outerColour = Color.White;
            // Checked fills the inner disc with the fore colour plus a 0.4 overlay and switches
            // the ring to translucent black.
            if ((state & DrawItemState.Checked) != 0)
            {
                using var fillCheckBrush = new SolidBrush(checkTextColor);
                g.FillPath(fillCheckBrush, innerPath);
                GradientOverlay.PaintLinearOverlayFill(g, innerPath, r, checkTextColor,
                    0.4f, 1, false,
                    BlendMode.Exclusion, GradientStyle.Reflected);
                outerColour = Color.FromArgb(51, Color.Black);
            }
            else
            {
                GradientOverlay.PaintLinearOverlayFill(g, innerPath, r,
                    a.SolidFill.Color.ToColor(drawingTheme), 1, 1, true,
                    BlendMode.Exclusion, GradientStyle.Reflected);
            }

            // The ring around the inner disc is drawn only when the appearance has a line.
            if (a.LineType != LineType.None)
            {
                using var pen2 = new Pen(outerColour) { Alignment = PenAlignment.Center };

                g.DrawPath(pen2, innerPath);
            }
        }
        else if (style == RadioButtonStyle.Style3 || style == RadioButtonStyle.Style4)
        {
            // Styles 3 and 4 paint the full disc, then a light outline ring inset by half the line
            // width when a line exists.
            var borderWidth = 0f;
            r = new RectangleF(r.Left + (r.Width - radioSize) / 2f,
                r.Top + (r.Height - radioSize) / 2f, radioSize,
                radioSize);
            path.AddEllipse(r);
            a.Paint(e, g, bounds, path, 0, AppearanceDrawState.All);
            using var path2 = new GraphicsPath();

            var outlineColor = Color.FromArgb(127, Color.White);
            if (a.LineType != LineType.None)
            {
                borderWidth = a.LineStyle.LineWidth / 2f;
                var outlineRect = r;
                outlineRect.Inflate(-borderWidth, -borderWidth);
                path2.AddEllipse(outlineRect);
                using var pen1 = new Pen(outlineColor) { Alignment = PenAlignment.Center };
                g.DrawPath(pen1, path2);
            }

            // Draw second ring
            if ((state & DrawItemState.Checked) != 0)
            {
                // Checked insets are 6 for Style3 and 3 for Style4, measured from the disc edge.
                using var circle2 = new GraphicsPath();
                if (style == RadioButtonStyle.Style3)
                {
                    r.Inflate(-6, -6);
                }
                else
                {
                    r.Inflate(-3, -3);
                }

                circle2.AddEllipse(r);
                // A 2-unit white ring is drawn first, then the gradient overlay inside it, then a
                // 1-unit dark translucent ring on the same path.
                using (var pen = new Pen(Color.White, 2)
                       { Alignment = PenAlignment.Center })
                    g.DrawPath(pen, circle2);
                GradientOverlay.PaintLinearOverlayFill(g, circle2, r,
                    checkTextColor, 0.25f, 1, false,
                    BlendMode.Exclusion, GradientStyle.Reflected);
                using var pen3 = new Pen(Color.FromArgb(63, Color.Black)) { Alignment = PenAlignment.Center };
                g.DrawPath(pen3, circle2);
            }
        }
    }
}
