/*
 * A gallery button that previews a gradient derived from the owning fill popup's base colour. Its
 * variation picks the tint or shade adjustments applied to three derived theme colours. Its type
 * and angle choose a linear or path gradient and, for path gradients, the centre point. The
 * preview is filled inside a rounded rectangle and then outlined. Because the colours are
 * recomputed from popup.GradientBaseColor on every read, the preview and the values reported on
 * selection follow the popup's current base colour.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Model;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;

using WF = Zaldaren.Windows.Forms.Ribbon;
using AM = Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class GradientGalleryButton : WF.RibbonGalleryButton
{
    private readonly ShapeFillRibbonPopup popup;
    /// <summary>
    /// The tooltip text; when it is null or empty, no tooltip is created.
    /// </summary>
    private readonly string tooltipstr = string.Empty;

    private void InitializeComponent()
    {
        this.ShowText = false;
    }

    protected override bool SupportsLivePreview => true;

    protected override Size MeasureContent()
    {
        return new Size(36, 36);
    }

    protected override Size MeasureCore(RenderingContext context)
    {
        // With a padding of 4 on every side, the measured size is 44 - 8 = 36 each way, matching
        // the content size.
        return new Size(44 - this.Padding.Horizontal, 44 - this.Padding.Vertical);
    }

    /// <summary>
    /// The blend runs in reverse argument order: c3 is at position 0, c2 at 0.5 and c1 at 1.0.
    /// Callers swap their arguments to choose which colour ends up where.
    /// </summary>
    public ColorBlend GetColorBlend(Color c1, Color c2, Color c3)
    {
        ColorBlend c = new ColorBlend(3);
        c.Positions[0] = 0.0f;
        c.Colors[0] = c3;
        c.Positions[1] = 0.5f;
        c.Colors[1] = c2;
        c.Positions[2] = 1.0f;
        c.Colors[2] = c1;
        return c;
    }

    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        Rectangle bounds = this.ContentBounds;
        float radius = 4;
        using (GraphicsPath path = new GraphicsPath())
        {
            // A radius of 4 gives 8x8 corner arcs; the right and bottom arcs start at width - 9
            // and height - 9, so the shape stays inside the bounds.
            float dw = radius * 2;
            float dh = radius * 2;
            float left = bounds.Left;
            float right = bounds.Left + (bounds.Width - (dw + 1));
            float top = bounds.Top;
            float bottom = bounds.Top + (bounds.Height - (dh + 1));
            path.AddArc(right, top, dw, dh, 270F, 90F);
            path.AddArc(right, bottom, dw, dh, 360F, 90F);
            path.AddArc(left, bottom, dw, dh, 90F, 90F);
            path.AddArc(left, top, dw, dh, 180F, 90F);
            path.CloseAllFigures();

            Graphics g = context.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Each derived theme colour is converted to a concrete colour using the current
            // drawing theme.
            Color color1 = this.Color1.ToColor(ProjectProvider.DrawingTheme);
            Color color2 = this.Color2.ToColor(ProjectProvider.DrawingTheme);
            Color color3 = this.Color3.ToColor(ProjectProvider.DrawingTheme);
            // No variation ignores type and angle and fills with the first colour only.
            if (this.Variation == GradientVariation.None)
            {
                using (Brush brush = new SolidBrush(color1))
                {
                    g.FillPath(brush, path);
                }
            }
            else
            {
                switch (this.Type)
                {
                    case AM.GradientType.Linear:
                        // The brush's two-colour ramp is replaced by a three-colour blend. Passing
                        // (color3, color2, color1) puts color1 at the start, color2 in the middle
                        // and color3 at the end of the gradient line.
                        using (LinearBrush lbrush = new LinearBrush(bounds, color1, color2, this.Angle))
                        {
                            lbrush.Brush.InterpolationColors = this.GetColorBlend(color3, color2, color1);
                            g.FillPath(lbrush.Brush, path);
                        }
                        break;

                    // Path and Rectangular share the same code and differ only in the shape that
                    // bounds the gradient.
                    case AM.GradientType.Path:
                    case AM.GradientType.Rectangular:
                        using (GraphicsPath pathgradient = new GraphicsPath())
                        {
                            if (this.Type == AM.GradientType.Path)
                            {
                                // The circle's diameter is the rectangle's diagonal plus 1, so it
                                // encloses the corners. For 36x36 bounds this is about 51.9,
                                // shifted up and left by about 7.96 to stay centred.
                                float size = (float)Math.Sqrt((bounds.Width * bounds.Width) + (bounds.Height * bounds.Height)) + 1;
                                pathgradient.AddEllipse(bounds.Left - ((size - bounds.Width) / 2), bounds.Top - ((size - bounds.Height) / 2), size, size);
                            }
                            else if (this.Type == AM.GradientType.Rectangular)
                            {
                                pathgradient.AddRectangle(bounds);
                            }
                            else
                            {
                                pathgradient.AddRectangle(bounds);
                            }

                            // A path gradient brush needs a non-empty path. With empty bounds the
                            // fill is skipped and only the outline is drawn.
                            if (!pathgradient.GetBounds().IsEmpty)
                            {
                                using (PathGradientBrush pbrush = new PathGradientBrush(pathgradient))
                                {
                                    // For a path gradient, position 0 is at the boundary and 1.0
                                    // at the centre point, so color3 is at the edge and color1 is
                                    // at the centre.
                                    pbrush.InterpolationColors = this.GetColorBlend(color1, color2, color3);

                                    // The angle picks the centre corner: 225 is bottom-right, 315
                                    // is bottom-left, 135 is top-right and 45 is top-left; any
                                    // other angle uses the middle.
                                    if (this.Angle == 225)
                                    {
                                        pbrush.CenterPoint = new PointF(bounds.Right, bounds.Bottom);
                                    }
                                    else if (this.Angle == 315)
                                    {
                                        pbrush.CenterPoint = new PointF(bounds.X, bounds.Bottom);
                                    }
                                    else if (this.Angle == 135)
                                    {
                                        pbrush.CenterPoint = new PointF(bounds.Right, bounds.Y);
                                    }
                                    else if (this.Angle == 45)
                                    {
                                        pbrush.CenterPoint = new PointF(bounds.X, bounds.Y);
                                    }
                                    else
                                    {
                                        pbrush.CenterPoint = new PointF(bounds.X + (bounds.Width / 2), bounds.Y + (bounds.Height / 2));
                                    }

                                    // The rounded path is filled rather than the gradient shape,
                                    // so the circle or rectangle only sets the colour spread and
                                    // the visible area keeps the rounded corners.
                                    g.FillPath(pbrush, path);
                                }
                            }
                        }
                        break;
                }
            }

            // The outline is drawn in every case, including a solid fill or a skipped fill.
            using (Pen pen = new Pen(Color.FromArgb(125, 158, 211)))
            {
                context.Graphics.DrawPath(pen, path);
            }
        }
    }

    protected override bool OnSelected(Zaldaren.Ribbon.ActivateEventArgs e)
    {
        // The popup receives the derived colours computed for this variation, not the base colour.
        this.popup.NotifyGradientSelected(this.Type, this.Angle, this.Color1, this.Color2, this.Color3);
        return base.OnSelected(e);
    }

    public GradientVariation Variation { get; }

    public AM.GradientType Type { get; }

    public int Angle { get; }

    public ThemeColor Color1
    {
        get
        {
            // Light adds tint 66000 and satMod 160000, and Dark adds shade 30000 and satMod
            // 115000. Any other variation, None included, gets the same adjustments as Light for
            // this first colour.
            ThemeColor color = this.popup.GradientBaseColor;
            if (this.Variation == GradientVariation.Light)
            {
                color.AddElementWithValue("tint", 66000);
                color.AddElementWithValue("satMod", 160000);
            }
            else if (this.Variation == GradientVariation.Dark)
            {
                color.AddElementWithValue("shade", 30000);
                color.AddElementWithValue("satMod", 115000);
            }
            else
            {
                color.AddElementWithValue("tint", 66000);
                color.AddElementWithValue("satMod", 160000);
            }
            return color;
        }
    }

    public ThemeColor Color2
    {
        get
        {
            // Second step: tint 44500 for Light, shade 67500 for Dark. Other variations return the
            // base colour unadjusted.
            ThemeColor color = this.popup.GradientBaseColor;
            if (this.Variation == GradientVariation.Light)
            {
                color.AddElementWithValue("tint", 44500);
                color.AddElementWithValue("satMod", 160000);
            }
            else if (this.Variation == GradientVariation.Dark)
            {
                color.AddElementWithValue("shade", 67500);
                color.AddElementWithValue("satMod", 115000);
            }
            return color;
        }
    }

    public ThemeColor Color3
    {
        get
        {
            // Third step: tint 23500 for Light, shade 100000 for Dark. Other variations return the
            // base colour unadjusted.
            ThemeColor color = this.popup.GradientBaseColor;
            if (this.Variation == GradientVariation.Light)
            {
                color.AddElementWithValue("tint", 23500);
                color.AddElementWithValue("satMod", 160000);
            }
            else if (this.Variation == GradientVariation.Dark)
            {
                color.AddElementWithValue("shade", 100000);
                color.AddElementWithValue("satMod", 115000);
            }
            return color;
        }
    }

    public ShapeFillRibbonPopup Popup => this.popup;

    public override SuperToolTip ToolTip
    {
        get
        {
            SuperToolTip tt = base.ToolTip;
            // The tooltip is created on the first read only when there is text for it; otherwise
            // null is returned.
            if (tt == null && !string.IsNullOrEmpty(this.tooltipstr))
            {
                tt = new SuperToolTip(this.tooltipstr);
                base.ToolTip = tt;
            }
            return tt;
        }
        set => base.ToolTip = value;
    }

    public GradientGalleryButton(ShapeFillRibbonPopup popup, GradientVariation variation, AM.GradientType type, int angle, string toolTip)
    {
        this.InitializeComponent();
        this.popup = popup;
        this.Variation = variation;
        this.Type = type;
        this.Angle = angle;
        this.tooltipstr = toolTip;
    }
}
