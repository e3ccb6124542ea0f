/*
 * Draws a check box shape in two ways. AddVectorData emits vector commands into a bwVectorData
 * stream, while OnPaintAppearance and the static DrawCheckBox paint directly with GDI+. Both
 * derive a square box from the shape bounds using GetCheckSize, the shape's left margin and its
 * right-to-left flag, then branch on CheckBoxStyle: Style1 and Style2 draw a shrunken rounded
 * square with a white inner edge, and Style3 and Style4 draw a plain rectangle. When the draw
 * state has Checked, the polygon from GetCheckMark is scaled, placed inside the box and drawn in
 * the appearance's fore color with a hard-light overlay. QuickStyleToCheckStyle maps quick style
 * Guids onto the four styles.
 */
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Shapes.Simple.Buttons;

/// <summary>
/// Serializable, with a private SerializationInfo constructor for binary deserialization alongside
/// the XElement constructor for XML.
/// </summary>
[Serializable]
public sealed class CheckBoxShapeRenderer : CheckedButtonShapeRenderer
{
    #region Constructors

    /// <overloads>
    /// Initializes a new instance of the <see cref="CheckBoxShapeRenderer" /> class.
    /// </overloads>
    public CheckBoxShapeRenderer(IShape shape) : base(shape)
    {
    }

    /// <summary>
    /// Copy constructor; all copying, governed by copyOptions, happens in the base class, since
    /// this type adds no instance fields of its own.
    /// </summary>
    public CheckBoxShapeRenderer(CheckBoxShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CheckBoxShapeRenderer" /> class for
    /// serialized data.
    /// </summary>
    /// <param name="xelement"> The serialized <see cref="XElement" />. </param>
    /// <param name="context"> The serialization context. </param>
    public CheckBoxShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    /// <summary>
    /// Deserialization constructor
    /// </summary>
    /// <param name="info"> </param>
    /// <param name="context"> </param>
    private CheckBoxShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Reports LocalName as the XML element name of this renderer.
    /// </summary>
    protected override XName XName => LocalName;

    #endregion

    public const string LocalName = "checkBox";

    #region Implementation

    /// <summary>
    /// Returns no handle points; with HandleContains always false and SetHandlePos doing nothing,
    /// the check box exposes no adjustable handles.
    /// </summary>
    public override PointF[] GetHandlePoints(RectangleF r)
    {
        return Array.Empty<PointF>();
    }

    protected override bool HandleContains(int x, int y)
    {
        return false;
    }

    /// <summary>
    /// Ignored because there are no handles to move.
    /// </summary>
    protected override void SetHandlePos(RectangleF r, PointF p)
    {
    }

    /// <summary>
    /// Adds the shape outline: the normalized bounds grown by one pixel in each dimension and
    /// rounded with radius 20, the same path OnPaintAppearance builds for its background. Example:
    /// normalized 0,0,100x20 becomes 0,0,101x21 before rounding.
    /// </summary>
    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        var r = bounds.NormalizeRectangle();
        r.Width++;
        r.Height++;
        // The temporary rounded path is disposed once its figures are copied into path; the true
        // argument connects it to the path's current figure.
        using (var rounded = DrawingHelper.GetRoundedPath(r, 20))
            path.AddPath(rounded, true);
    }

    /// <summary>
    /// Appends a closed rounded rectangle to the vector stream as four 90-degree arcs. Each arc's
    /// bounding box is radius by radius, so radius acts as the corner ellipse's diameter: with
    /// bounds 10,10,20x20 and radius 4, the right and bottom arc boxes start at 26.
    /// </summary>
    private static void SetRoundedPath(bwVectorData v, RectangleF bounds, int radius = 5)
    {
        float w = radius, h = radius;
        float left = bounds.Left, right = bounds.Left + (bounds.Width - w);
        float top = bounds.Top, bottom = bounds.Top + (bounds.Height - h);

        // Corners are visited top-right, bottom-right, bottom-left, top-left, each arc starting at
        // the angle where the previous one ended (360 equals 0).
        v.DrawArc(right, top, w, h, 270, 90);
        v.DrawArc(right, bottom, w, h, 360, 90);
        v.DrawArc(left, bottom, w, h, 90, 90);
        v.DrawArc(left, top, w, h, 180, 90);
        v.ClosePath();
    }

    /// <summary>
    /// Emits the check box into e.VectorData. The draw state is derived from the adornment through
    /// the top-level ICheckBoxShape, which also supplies style, margin and direction; the box
    /// geometry follows the same steps as OnPaintAppearance and DrawCheckBox.
    /// </summary>
    public override void AddVectorData(VectorDataArgs e)
    {
        // vs supplies the drawing theme for the fore and glow colors and is passed to
        // SetAppearance.
        var vs = e.StageObject as bwVectorShape;

        var topLevelShape = TopLevelShape<ICheckBoxShape>();
        var state = topLevelShape.GetDrawItemStateFromAdornment(e.Adornment);

        // For vectored shapes, the hover fill and the base renderer's vector data are emitted
        // first, so the check box is layered over them.
        if (Shape.IsVectored)
        {
            AddFillUnderHover(e, state, topLevelShape, vs);
            base.AddVectorData(e);
        }

        var style = topLevelShape.Style;
        var outputVector = e.VectorData;

        // originalBounds keeps the full shape rectangle; it goes to SetAppearance and to the
        // review check, while bounds is narrowed to the box.
        var bounds = e.Bounds.NormalizeRectangle();
        var originalBounds = bounds;

        // Calculate checkbox size; it cannot be larger than the smaller dimension.
        var checkHeight = GetCheckSize(style, (int)Math.Min(bounds.Width - 2, bounds.Height - 2));
        // Example: bounds 100x20 gives GetCheckSize(style, 18), so Style1 yields 18 rather than
        // 28. In right-to-left layout the margin marks the box's right edge, so the box size is
        // subtracted: margin 90 and size 18 put the box 72 from the left.
        var checkMarginLeft = topLevelShape.CheckBoxLeftMargin;
        if (topLevelShape.RightToLeft)
        {
            checkMarginLeft -= checkHeight;
        }

        // The appearance for the current shape state and adornment; its fore color draws the mark
        // in every style.
        var buttonState = new ButtonAppearanceState(e.ShapeState, e.Adornment);
        IAppearance a = buttonState.Appearance;
        var foreColor = a.GetForeColorValue(vs.DrawingTheme);

        // Square box of side checkHeight at the margin, vertically centred: height 20 and size 18
        // give a top offset of 1.
        bounds = new(bounds.Left + checkMarginLeft, bounds.Top + (bounds.Height - checkHeight) / 2, checkHeight, checkHeight);

        var theme = e.StageObject.DrawingTheme;

        // Hover removes only the color scheme override flag from the appearance output; every
        // other flag stays set.
        var outputState = AppearanceDrawState.All;
        if ((state & DrawItemState.HotLight) > 0)
        {
            outputState &= ~AppearanceDrawState.ColorSchemeOverride;
        }

        // Style1 shrinks the box by a gap on each side and re-centres it on whole pixels. Example:
        // size 28 gives gap (int)(28 * 0.10714286) = 3, so the box becomes a 22-pixel square.
        if (style == CheckBoxStyle.Style1)
        {
            var gap = (int)(checkHeight * 0.10714286f);
            checkHeight -= gap * 2;
            bounds = Rectangle.Round(
                            new RectangleF(
                                bounds.Left + (bounds.Width - checkHeight) / 2,
                                bounds.Top + (bounds.Height - checkHeight) / 2,
                                checkHeight, checkHeight));
            // Grown by one for the outer rounded outline; it is deflated again before the inner
            // fill.
            bounds.Inflate(1, 1);
            outputVector.CreateShape(true, 1.0f);
            // SetAppearance receives both the full shape rectangle and the box rectangle.
            a.SetAppearance(e.Service, vs, e.VectorData, originalBounds, outputState, bounds, 0, true);

            // Create a shadow.
            if ((state & DrawItemState.HotLight) > 0 && a.GlowType != GlowType.None)
            {
                // The glow shadow is made only while hovered. Alpha is rescaled from 0–255 to
                // 0–100, so color alpha 128 gives 50; the radius is spread times 1.5 rounded, so
                // spread 4 gives 6.
                var color = a.GlowColor.ToColor(vs.DrawingTheme);
                var glowColor = color.ToRgb();
                int alpha = (int)(100f * (color.A / 255f));
                var rad = (int)Math.Round(a.GlowSpread * 1.5d);
                outputVector.CreateShapeShadow(0f, 0f, glowColor, alpha, rad, rad, 2);
            }

            // The enlarged rounded outline is added while the appearance styles are active. Bounds
            // then return to the box size and the line style is cleared before the inner fill.
            SetRoundedPath(outputVector, bounds, 4);
            bounds.Inflate(-1, -1);
            outputVector.ClearLineStyle();

            // Solid fills get a linear overlay across the inner box; other fill types keep the
            // appearance fill alone.
            if (a.FillType == FillType.Solid)
            {
                GradientOverlay.SetLinearOverlayFill(
                    outputVector, bounds,
                    a.SolidFill.Color.ToColor(theme.ThemeColors, theme.ThemeColorScheme),
                    0.1f, true, BlendMode.Overlay, GradientStyle.Linear, false);
            }

            // The inner rounded path is added, then EndFill finishes the box fill.
            SetRoundedPath(outputVector, bounds, 4);
            outputVector.EndFill();

            // A one-pixel white line with round caps and joins traces the inner rounded path
            // again, giving the box a light inner edge.
            var fillColor = Color.White;
            outputVector.SetLineStyle(1, fillColor,
                eLineCapType.round, eLineJoinType.round);

            SetRoundedPath(outputVector, bounds, 4);

            // Checked: the mark area is deflated by 3 and nudged 1 right and 2 down. A mark 16
            // wide (16 by 12.8) is then drawn in the fore color with a hard-light overlay.
            if ((state & DrawItemState.Checked) != 0)
            {
                bounds.Inflate(-3, -3);
                bounds.Offset(1, 2);

                using var g = GetCheckMark(bounds, 16);
                outputVector.SetLineStyle(1, foreColor,
                    eLineCapType.round, eLineJoinType.round);

                GradientOverlay.SetLinearOverlayFill(outputVector, bounds, bounds, foreColor,
                    0.25f, 1.5f, false, 0, 0, BlendMode.HardLight, GradientStyle.Linear, false);
                // DrawPath replays the GraphicsPath's points and point types into the vector
                // stream; g is disposed at the end of this block.
                outputVector.DrawPath(g.GetBounds(), g.PathData.Points, g.PathData.Types);
            }
        }
        else if (style == CheckBoxStyle.Style2)
        {
            // Style2 repeats Style1's shrink, shadow and fill steps with corner radius 6. Example:
            // size 34 gives gap (int)3.64 = 3 and a 28-pixel square.
            var gap = (int)(checkHeight * 0.10714286f);
            checkHeight -= gap * 2;
            bounds = Rectangle.Round(
                            new RectangleF(
                                bounds.Left + (bounds.Width - checkHeight) / 2,
                                bounds.Top + (bounds.Height - checkHeight) / 2,
                                checkHeight, checkHeight));

            bounds.Inflate(1, 1);
            outputVector.CreateShape(true, 1.0f);
            a.SetAppearance(e.Service, vs, e.VectorData, originalBounds, outputState, bounds, 0, true);

            // Create a shadow.
            if ((state & DrawItemState.HotLight) > 0 && a.GlowType != GlowType.None)
            {
                var color = a.GlowColor.ToColor(vs.DrawingTheme);
                var glowColor = color.ToRgb();
                int alpha = (int)(100f * (color.A / 255f));
                var rad = (int)Math.Round(a.GlowSpread * 1.5d);
                outputVector.CreateShapeShadow(0f, 0f, glowColor, alpha, rad, rad, 2);
            }

            SetRoundedPath(outputVector, bounds, 6);
            bounds.Inflate(-1, -1);
            outputVector.ClearLineStyle();

            if (a.FillType == FillType.Solid)
            {
                GradientOverlay.SetLinearOverlayFill(
                    outputVector, bounds,
                    a.SolidFill.Color.ToColor(theme.ThemeColors, theme.ThemeColorScheme),
                    0.1f, true, BlendMode.Overlay, GradientStyle.Linear, false);
            }

            SetRoundedPath(outputVector, bounds, 6);
            outputVector.EndFill();

            var fillColor = Color.White;
            outputVector.SetLineStyle(1, fillColor, eLineCapType.round, eLineJoinType.round);

            SetRoundedPath(outputVector, bounds, 6);

            if ((state & DrawItemState.Checked) != 0)
            {
                // The mark is drawn at full scale (40 by 32), offset 2 right and 10 up from the
                // box corner, on a new shape opened by CreateShape.
                bounds.Offset(2, -10);

                using var g = GetCheckMark(bounds, checkWidth: 40);
                outputVector.CreateShape(true, 1.0f);
                outputVector.SetLineStyle(1, foreColor,
                    eLineCapType.round, eLineJoinType.round);

                GradientOverlay.SetLinearOverlayFill(outputVector, bounds, bounds, foreColor,
                    0.25f, 1.5f, false, 0, 0, BlendMode.HardLight, GradientStyle.Linear, false);
                outputVector.DrawPath(g.GetBounds(), g.PathData.Points, g.PathData.Types);
            }
        }
        else if (style is CheckBoxStyle.Style3 or CheckBoxStyle.Style4)
        {
            // Style3 and Style4 keep the box at full size with square corners. Example for the
            // inset: line width 2 deflates a 31-pixel box to 29.
            if (a.LineType != LineType.None)
            {
                // Adjust the bounds to put the center of the line on the
                // bounds edge (which is where the box is drawn).
                var inset = a.LineStyle.LineWidth / 2;
                bounds.Inflate(-inset, -inset);
            }

            outputVector.CreateShape(true, 1.0f);
            a.SetAppearance(e.Service, vs, e.VectorData, originalBounds, outputState, bounds, 0, true);

            // Create a shadow.
            if ((state & DrawItemState.HotLight) > 0 && a.GlowType != GlowType.None)
            {
                var color = a.GlowColor.ToColor(vs.DrawingTheme);
                var glowColor = color.ToRgb();
                int alpha = (int)(100f * (color.A / 255f));
                var rad = (int)Math.Round(a.GlowSpread * 1.5d);
                outputVector.CreateShapeShadow(0f, 0f, glowColor, alpha, rad, rad, 2);
            }

            // The box rectangle is added, then the line style is cleared so the optional inner
            // overlay rectangle is drawn without the box's line.
            outputVector.DrawRectangle(bounds);
            outputVector.ClearLineStyle();

            // The inset of the overlay fill depends on the style: 3 pixels for Style3 and 2 for
            // Style4.
            if (a.FillType == FillType.Solid)
            {
                if (style == CheckBoxStyle.Style3)
                {
                    bounds.Inflate(-3, -3);
                }
                else
                {
                    bounds.Inflate(-2, -2);
                }
                GradientOverlay.SetLinearOverlayFill(
                    outputVector, bounds,
                    a.SolidFill.Color.ToColor(theme.ThemeColors, theme.ThemeColorScheme),
                    0.1f, true, BlendMode.Overlay, GradientStyle.Linear, false);
                outputVector.DrawRectangle(bounds);
            }

            // Ends the box fill whether or not the overlay rectangle was added.
            outputVector.EndFill();

            if ((state & DrawItemState.Checked) != 0)
            {
                // checkSize here is the mark's width; its height is 0.8 of that. Example for
                // Style3 with a 31 box, line width 2 and a solid fill: 29 after the inset and 23
                // after the overlay deflate, so the mark moves 0.5 right and 2.5 down.
                var checkSize = 22;
                if (style == CheckBoxStyle.Style3)
                {
                    // The mark is centred on a nominal checkSize, and the extra +2 (or +1 for
                    // Style4) compensates for the mark being shorter than it is wide.
                    bounds.Offset((bounds.Width - checkSize) / 2, (bounds.Height - checkSize) / 2 + 2);
                }
                else
                {
                    // Style4's mark is 7 wide and 5.6 tall.
                    checkSize = 7;
                    bounds.Offset((bounds.Width - checkSize) / 2, (bounds.Height - checkSize) / 2 + 1);
                }

                using var g = GetCheckMark(bounds, checkSize);
                outputVector.SetLineStyle(1, foreColor,
                    eLineCapType.round, eLineJoinType.round);

                GradientOverlay.SetLinearOverlayFill(outputVector, bounds, bounds, foreColor,
                    0.25f, 1.5f, false, 0, 0, BlendMode.HardLight, GradientStyle.Linear, false);
                outputVector.DrawPath(g.GetBounds(), g.PathData.Points, g.PathData.Types);
            }
        }

        // Review
        if ((e.Adornment & ShapeStateAdornment.Review) > 0)
        {
            // In review mode the review check is added for the full shape rectangle, independent
            // of the style branches; a style other than the four handled adds no box, only this
            // marker.
            ButtonShapeRenderer.AddReviewCheck(originalBounds, outputVector, topLevelShape);
        }
    }

    /// <summary>
    /// Paints the check box with GDI+. The state comes from a MetafileState tag's adornment flags
    /// or, without one, from the name of the first IShapeStateInfo found on the tag, the slide or
    /// the editing context, and is then passed through the shape's GetDrawItemState. The rounded
    /// background is filled and outlined first. Unless NoAppearance is requested, DrawCheckBox then
    /// draws the box and mark, and the background path is transformed and stored with SetPath.
    /// </summary>
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var tag = e.Tag as MetafileState;

        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

        var originalBounds = e.Bounds.NormalizeRectangle();
        var bounds = originalBounds;

        // Shape must implement ICheckBoxShape, since cb is dereferenced at once.
        var cb = (object)Shape as ICheckBoxShape;
        var style = cb.Style;

        // Calculate checkbox size; it cannot be larger than the smaller dimension.
        var checkHeight = GetCheckSize(style, (int)Math.Min(bounds.Width - 2, bounds.Height - 2));
        // Same margin rule as AddVectorData: in right-to-left layout the margin is the box's right
        // edge.
        var checkMarginLeft = cb.CheckBoxLeftMargin;
        if (cb.RightToLeft)
        {
            checkMarginLeft -= checkHeight;
        }

        var state = DrawItemState.None;
        var adornment = ShapeStateAdornment.None;

        if (tag != null)
        {
            // A disabled paint state suppresses Checked even when the adornment carries it; the
            // Selected state name below follows the same rule.
            if ((tag.Adornment & ShapeStateAdornment.Checked) != 0 && !e.Contains(PaintState.Disabled))
            {
                state |= DrawItemState.Checked;
            }

            if ((tag.Adornment & ShapeStateAdornment.Hover) != 0)
            {
                state |= DrawItemState.HotLight;
            }

            if ((tag.Adornment & ShapeStateAdornment.Disabled) != 0)
            {
                state |= DrawItemState.Disabled;
            }

            adornment = tag.Adornment;
        }
        else
        {
            // Fallback order for state info is the paint tag, then the slide, then the editing
            // context; the first non-null one is used.
            var stateInfo = e.Tag as IShapeStateInfo;
            if (stateInfo == null)
            {
                stateInfo = (object)Shape.Slide as IShapeStateInfo;
            }

            if (stateInfo == null)
            {
                stateInfo = Shape.EditingContextState;
            }

            if (stateInfo != null)
            {
                // State names are compared with ordinal, case-sensitive equality; Selected maps to
                // Checked.
                if (stateInfo.Name == "Selected" && !e.Contains(PaintState.Disabled))
                {
                    state |= DrawItemState.Checked;
                }

                if (stateInfo.Name == "Hover")
                {
                    state |= DrawItemState.HotLight;
                }

                if (stateInfo.Name == "Disabled")
                {
                    state |= DrawItemState.Disabled;
                }
            }
        }

        // The assembled flags go through the shape's GetDrawItemState, and its result is what
        // DrawCheckBox receives.
        state = cb.GetDrawItemState(state);
        IAppearance a = Shape.Appearance;
        if (tag != null)
        {
            a = tag.Appearance;
        }

        // The rectangle is grown by one in each dimension before the rounded background is built,
        // matching AddToPath.
        bounds.Width++;
        bounds.Height++;

        // Fill and outline the background.
        var path = DrawingHelper.GetRoundedPath(bounds, 20);
        // The background is drawn before the NoAppearance check, so it appears even when the box
        // is skipped; in that case the path is disposed rather than stored.
        FillAndOutlinePath(e, path, originalBounds);

        if (e.Contains(PaintState.NoAppearance))
        {
            path.Dispose();
            return;
        }

        // Appearance precedence for the box: the shape's paint-state appearance is replaced by the
        // default shape's when the tag is an IShapeState with an ICheckBoxShape default. It is
        // replaced last by the MetafileState's state and adornment when that tag is present.
        a = cb.GetButtonAppearanceFromPaintState(e.PaintState);

        if (e.Tag is IShapeState ss)
        {
            if (ss.DefaultShape is ICheckBoxShape dcb)
            {
                a = dcb.GetButtonAppearanceFromPaintState(e.PaintState);
            }
        }

        if (tag != null)
        {
            a = new ButtonAppearanceState(tag.ShapeState, adornment).Appearance;
        }

        // Draw the checkBox.
        bounds = originalBounds;
        // The box is rebuilt from originalBounds, not from the enlarged background rectangle,
        // using the same placement as AddVectorData.
        bounds = new(bounds.Left + checkMarginLeft, bounds.Top + (bounds.Height - checkHeight) / 2, checkHeight, checkHeight);

        DrawCheckBox(e.Graphics, state, bounds, a, e.DrawingTheme, style, e.PaintState);

        if (tag != null && (tag.Adornment & ShapeStateAdornment.Review) > 0)
        {
            using var img = StockResources.GetImage(StockImages.ReviewCheck);
            // The review image is drawn at x 2 and centred vertically in the shape: a height of 30
            // and a 16-pixel image give y 7.
            e.Graphics.DrawImage(img, new Rectangle(2, (int)((originalBounds.Height - img.Height) / 2), img.Width, img.Height));
        }

        // After being mapped to e.Bounds, the path is handed to SetPath instead of being disposed.
        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    /// <summary>
    /// Returns the nominal box size for the style, capped at maxSize so that the box never
    /// overflows a small shape. Any style not listed here, Style4 included, gets 12. If maxSize is
    /// zero or negative, that value is returned unchanged.
    /// </summary>
    public static int GetCheckSize(CheckBoxStyle checkStyle, int maxSize)
    {
        int checkSize;
        if (checkStyle == CheckBoxStyle.Style1)
        {
            checkSize = 28;
        }
        else if (checkStyle == CheckBoxStyle.Style2)
        {
            checkSize = 34;
        }
        else if (checkStyle == CheckBoxStyle.Style3)
        {
            checkSize = 31;
        }
        else
        {
            checkSize = 12;
        }

        // Example: Style2 with maxSize 18 returns 18; Style4 with maxSize 40 returns 12.
        return Math.Min(checkSize, maxSize);
    }

    /// <summary>
    /// Builds the check mark as one closed 11-point polygon on a 40 by 32 grid anchored at r's
    /// top-left corner and scaled by checkWidth/40; r's size is not used. Example: checkWidth 14
    /// gives scale 0.35 and a mark 14 wide and 11.2 tall. The caller must dispose the returned
    /// path.
    /// </summary>
    public static GraphicsPath GetCheckMark(RectangleF r, int checkWidth = 40)
    {
        var scale = checkWidth / 40f;

        var gp = new GraphicsPath();
        // The points are built on the stack, then copied to an array because AddLines takes a
        // PointF array.
        Span<PointF> pts = stackalloc PointF[11];
        pts[0] = new(r.Left, r.Top + 19 * scale);
        pts[1] = new(r.Left, r.Top + 17 * scale);
        pts[2] = new(r.Left + 5 * scale, r.Top + 12 * scale);
        pts[3] = new(r.Left + 7 * scale, r.Top + 12 * scale);
        pts[4] = new(r.Left + 14 * scale, r.Top + 19 * scale);
        pts[5] = new(r.Left + 33 * scale, r.Top);
        pts[6] = new(r.Left + 35 * scale, r.Top);
        pts[7] = new(r.Left + 40 * scale, r.Top + 5 * scale);
        pts[8] = new(r.Left + 40 * scale, r.Top + 7 * scale);
        pts[9] = new(r.Left + 15 * scale, r.Top + 32 * scale);
        pts[10] = new(r.Left + 13 * scale, r.Top + 32 * scale);
        gp.AddLines(pts.ToArray());
        // CloseAllFigures joins the last point back to the first, so the polygon can be filled as
        // well as stroked.
        gp.CloseAllFigures();

        return gp;
    }

    /// <summary>
    /// Returns the style whose ten quick style Guids (Dark1, Light1, Accent1 to Accent6, Custom1
    /// and Custom2) include quickStyle.Guid, testing Style1 first; quickStyle must not be null.
    /// </summary>
    public static CheckBoxStyle QuickStyleToCheckStyle(IQuickStyle quickStyle)
    {
        // Quick styles whose Guid is not listed here default to Style1.
        if (quickStyle.Guid == QuickStyles.CheckStyle1Dark1
            || quickStyle.Guid == QuickStyles.CheckStyle1Light1
            || quickStyle.Guid == QuickStyles.CheckStyle1Accent1
            || quickStyle.Guid == QuickStyles.CheckStyle1Accent2
            || quickStyle.Guid == QuickStyles.CheckStyle1Accent3
            || quickStyle.Guid == QuickStyles.CheckStyle1Accent4
            || quickStyle.Guid == QuickStyles.CheckStyle1Accent5
            || quickStyle.Guid == QuickStyles.CheckStyle1Accent6
            || quickStyle.Guid == QuickStyles.CheckStyle1Custom1
            || quickStyle.Guid == QuickStyles.CheckStyle1Custom2)
        {
            return CheckBoxStyle.Style1;
        }

        if (quickStyle.Guid == QuickStyles.CheckStyle2Dark1
            || quickStyle.Guid == QuickStyles.CheckStyle2Light1
            || quickStyle.Guid == QuickStyles.CheckStyle2Accent1
            || quickStyle.Guid == QuickStyles.CheckStyle2Accent2
            || quickStyle.Guid == QuickStyles.CheckStyle2Accent3
            || quickStyle.Guid == QuickStyles.CheckStyle2Accent4
            || quickStyle.Guid == QuickStyles.CheckStyle2Accent5
            || quickStyle.Guid == QuickStyles.CheckStyle2Accent6
            || quickStyle.Guid == QuickStyles.CheckStyle2Custom1
            || quickStyle.Guid == QuickStyles.CheckStyle2Custom2)
        {
            return CheckBoxStyle.Style2;
        }

        if (quickStyle.Guid == QuickStyles.CheckStyle3Dark1
            || quickStyle.Guid == QuickStyles.CheckStyle3Light1
            || quickStyle.Guid == QuickStyles.CheckStyle3Accent1
            || quickStyle.Guid == QuickStyles.CheckStyle3Accent2
            || quickStyle.Guid == QuickStyles.CheckStyle3Accent3
            || quickStyle.Guid == QuickStyles.CheckStyle3Accent4
            || quickStyle.Guid == QuickStyles.CheckStyle3Accent5
            || quickStyle.Guid == QuickStyles.CheckStyle3Accent6
            || quickStyle.Guid == QuickStyles.CheckStyle3Custom1
            || quickStyle.Guid == QuickStyles.CheckStyle3Custom2)
        {
            return CheckBoxStyle.Style3;
        }

        if (quickStyle.Guid == QuickStyles.CheckStyle4Dark1
            || quickStyle.Guid == QuickStyles.CheckStyle4Light1
            || quickStyle.Guid == QuickStyles.CheckStyle4Accent1
            || quickStyle.Guid == QuickStyles.CheckStyle4Accent2
            || quickStyle.Guid == QuickStyles.CheckStyle4Accent3
            || quickStyle.Guid == QuickStyles.CheckStyle4Accent4
            || quickStyle.Guid == QuickStyles.CheckStyle4Accent5
            || quickStyle.Guid == QuickStyles.CheckStyle4Accent6
            || quickStyle.Guid == QuickStyles.CheckStyle4Custom1
            || quickStyle.Guid == QuickStyles.CheckStyle4Custom2)
        {
            return CheckBoxStyle.Style4;
        }

        return CheckBoxStyle.Style1;
    }

    /// <summary>
    /// Paints the box into bounds and, when state has Checked, the mark as well. The theme is
    /// adjusted for the appearance's color scheme override. Style1 and Style2 shrink the box as
    /// AddVectorData does and round its corners with radius 6; Style3 and Style4 draw a square
    /// rectangle. Any other style draws nothing, and g's SmoothingMode is left changed on return.
    /// </summary>
    public static void DrawCheckBox(
        Graphics g, DrawItemState state, RectangleF bounds,
        IAppearance a, DrawingTheme drawingTheme,
        CheckBoxStyle style, PaintState paintState = PaintState.Default)
    {
        g.SmoothingMode = SmoothingMode.AntiAlias;

        drawingTheme = drawingTheme.UpdateColorScheme(a.ColorSchemeOverride);

        // black holds the appearance's fore color, resolved against the adjusted theme, and is
        // used to fill, stroke and overlay the mark.
        var black = a.ForeColor.ToColor(drawingTheme);

        // A new PaintLayerEventArgs on the adjusted theme is passed to every a.Paint call.
        var c = new PaintLayerEventArgs(drawingTheme);
        using (var gp = new GraphicsPath())
        {
            var r = bounds;
            // The box side is the smaller of the two dimensions of bounds.
            var checkSize = Math.Min(r.Width, r.Height);
            if (style == CheckBoxStyle.Style1)
            {
                // Same shrink as AddVectorData: a 28-pixel box becomes 22, then grows by one for
                // the outer path.
                var gap = (int)(checkSize * 0.10714286f);
                checkSize -= gap * 2;
                r = Rectangle.Round(
                                new RectangleF(
                                    r.Left + (r.Width - checkSize) / 2,
                                    r.Top + (r.Height - checkSize) / 2,
                                    checkSize, checkSize));
                r.Inflate(1, 1);
                using (var p1 = DrawingHelper.GetRoundedPath(r, 6))
                {
                    // a.Paint gets the whole bounds as its rectangle but the enlarged rounded path
                    // as the shape to paint.
                    a.Paint(c, g, bounds, p1);
                    r.Inflate(-1, -1);
                    using var p2 = DrawingHelper.GetRoundedPath(r, 6);
                    if (a.FillType == FillType.Solid)
                    {
                        GradientOverlay.PaintLinearOverlayFill(
                            g, p2, r, a.SolidFill.Color.ToColor(drawingTheme), 0.1f,
                            1f, true);
                    }
                    // A centre-aligned, opaque white one-pixel pen draws the inner edge on the
                    // unenlarged rounded path.
                    using var pen = new Pen(Color.FromArgb(255, Color.White));
                    pen.Alignment = PenAlignment.Center;
                    g.DrawPath(pen, p2);
                }

                if ((state & DrawItemState.Checked) != 0)
                {
                    r.Inflate(-3, -3);
                    r.Offset(1, 2);

                    // The mark is 14 wide and 11.2 tall, placed in r after a deflate of 3 and a
                    // move of 1 right and 2 down. It is filled, stroked with a one-pixel
                    // round-join pen and then overlaid in hard-light mode.
                    using var p2 = GetCheckMark(r, checkWidth: 14);

                    // Create a sunken mark.
                    using (var sb = new SolidBrush(black))
                    {
                        g.FillPath(sb, p2);
                    }

                    using (var p1 = new Pen(black, 1f))
                    {
                        p1.LineJoin = LineJoin.Round;
                        g.DrawPath(p1, p2);
                    }
                    GradientOverlay.PaintLinearOverlayFill(
                        g, p2, r, black, 0.25f, 1.5f, false, BlendMode.HardLight);
                }
                return;
            }

            if (style == CheckBoxStyle.Style2)
            {
                // Style2 follows Style1's steps but passes 0.15 to the solid overlay where Style1
                // passes 0.1.
                var gap = (int)(checkSize * 0.10714286f);
                checkSize -= gap * 2;
                r = Rectangle.Round(
                                new RectangleF(
                                    r.Left + (r.Width - checkSize) / 2,
                                    r.Top + (r.Height - checkSize) / 2,
                                    checkSize, checkSize));

                // Draw the die line.
                r.Inflate(1, 1);
                using (var p1 = DrawingHelper.GetRoundedPath(r, 6))
                {
                    a.Paint(c, g, bounds, p1);
                    r.Inflate(-1, -1);
                    using var p2 = DrawingHelper.GetRoundedPath(r, 6);
                    if (a.FillType == FillType.Solid)
                    {
                        GradientOverlay.PaintLinearOverlayFill(
                            g, p2, r, a.SolidFill.Color.ToColor(drawingTheme),
                            0.15f, 1f, true);
                    }
                    using var pen = new Pen(Color.FromArgb(255, Color.White));
                    pen.Alignment = PenAlignment.Center;
                    g.DrawPath(pen, p2);
                }

                if ((state & DrawItemState.Checked) != 0)
                {
                    // The unscaled 40 by 32 mark is offset 2 right and 10 up from the box corner,
                    // as in the vector output.
                    r.Offset(2, -10);

                    using var p2 = GetCheckMark(r);
                    using (var sb = new SolidBrush(black))
                    {
                        g.FillPath(sb, p2);
                    }

                    using (var p1 = new Pen(black, 1f))
                    {
                        p1.LineJoin = LineJoin.Round;
                        g.DrawPath(p1, p2);
                    }
                    GradientOverlay.PaintLinearOverlayFill(
                        g, p2, r, black, 0.25f, 1.5f, false, BlendMode.HardLight);
                }
                return;
            }

            if (style == CheckBoxStyle.Style3 || style == CheckBoxStyle.Style4)
            {
                // Style3 and Style4 draw with antialiasing off; only Style4's checked mark turns
                // it back on.
                g.SmoothingMode = SmoothingMode.None;
                if (a.LineType != LineType.None)
                {
                    // Adjust the bounds to put the center of the line on the
                    // bounds edge (which is where the box is drawn).
                    var inset = a.LineStyle.LineWidth / 2;
                    r.Inflate(-inset, -inset);
                }
                // Unlike Style1 and Style2, a.Paint here receives the inset rectangle itself as
                // its bounds, and gp holds that same rectangle.
                gp.AddRectangle(r);
                a.Paint(c, g, r, gp);
                if (a.FillType == FillType.Solid)
                {
                    // The overlay rectangle is inset by 3 for Style3 or 2 for Style4, as in
                    // AddVectorData.
                    using var path2 = new GraphicsPath();
                    if (style == CheckBoxStyle.Style3)
                    {
                        r.Inflate(-3, -3);
                    }
                    else
                    {
                        r.Inflate(-2, -2);
                    }

                    path2.AddRectangle(r);
                    GradientOverlay.PaintLinearOverlayFill(
                        g, path2, r, a.SolidFill.Color.ToColor(drawingTheme),
                        0.15f, 1f, true);
                }

                if ((state & DrawItemState.Checked) != 0)
                {
                    // Same mark placement as AddVectorData: mark width 22 for Style3 or 7 for
                    // Style4, centred horizontally on the remaining box and nudged down by 2 or 1.
                    var markSize = 22;
                    if (style == CheckBoxStyle.Style3)
                    {
                        r.Offset((r.Width - markSize) / 2, (r.Height - markSize) / 2 + 2);
                    }
                    else
                    {
                        // Antialiasing is restored only for the small Style4 mark.
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        markSize = 7;
                        r.Offset((r.Width - markSize) / 2, (r.Height - markSize) / 2 + 1);
                    }

                    using var p2 = GetCheckMark(r, markSize);

                    // Create a sunken mark.
                    using (var sb = new SolidBrush(black))
                    {
                        g.FillPath(sb, p2);
                    }

                    using (var p1 = new Pen(black, 1f))
                    {
                        p1.LineJoin = LineJoin.Round;
                        g.DrawPath(p1, p2);
                    }
                    GradientOverlay.PaintLinearOverlayFill(
                        g, p2, r, black, 0.25f, 1.5f, false, BlendMode.HardLight);
                }
            }
        }
    }

    #endregion
}
