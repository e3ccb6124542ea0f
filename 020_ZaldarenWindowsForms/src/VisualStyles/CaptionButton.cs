/*
 * Paints one window caption button (minimize, maximize, restore or close) in either a flat style
 * or a gradient style, and reports the hit-test code for it. Paint(Graphics) works out the state
 * to show from Visible, Enabled, State and the container's IsActive. The protected Paint overload
 * then hands that state to DrawSystemButton, which draws a background for hover or pressed and
 * then the glyph centred in Bounds. Theme colours are copied from MetroTheme.ColorTable in the
 * constructor and again on each ColorTableChanged event. The handler stays subscribed until
 * Dispose removes it.
 */
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using HitTestCode = Zaldaren.Runtime.InteropServices.HitTestCode;

namespace Zaldaren.Windows.Forms.VisualStyles
{
    public class CaptionButton : IDisposable
    {
        /// <summary>
        /// The container is asked only for IsActive when a Normal button is painted; when it is
        /// null, Normal is always painted as Normal.
        /// </summary>
        private readonly ICaptionButtonContainer skin;
        private readonly CaptionButtonStyle style;
        /// <summary>
        /// Set once in the constructor; every Draw method branches on it between the flat drawing
        /// and the gradient drawing.
        /// </summary>
        private readonly bool isFlat;
        private CaptionButtonState state;

        /// <summary>
        /// A public mutable struct field, so callers can position the button by assigning its
        /// members directly. It starts at (0, 4) with ButtonSize, and flat buttons get a fixed
        /// 29x22 size in the constructor.
        /// </summary>
        public Rectangle Bounds = new Rectangle(new Point(0, 4), ButtonSize);
        private bool visible = true;
        private bool enabled = true;

        /// <summary>
        /// Fixed colours for the gradient style: outer border, pressed overlay, the two glyph
        /// gradient stops and the white emboss line under each glyph.
        /// </summary>
        private Color SystemButtonBorder = Color.FromArgb(174, 186, 201);
        private readonly Color SystemButtonPushed = Color.FromArgb(125, 131, 140);
        private readonly Color SystemGlyph1 = Color.FromArgb(109, 122, 138);
        private readonly Color SystemGlyph2 = Color.FromArgb(136, 153, 176);
        private readonly Color SystemGlyphHighlight = Color.FromArgb(255, 255, 255);
        private readonly Color FlatGlyphDisabled = Color.LightGray;

        /// <summary>
        /// Theme-dependent colours, set only by UpdateColorTableDependentColors.
        /// </summary>
        private Color SystemButtonHighlight;
        private Color SystemButtonBackground;
        private Color FlatGlyph;
        private Color FlatGlyphHovered;
        private Color FlatGlyphPushed;
        private Color FlatGlyphHoverBackground;
        private Color FlatGlyphPushedBackground;

        /// <summary>
        /// The system caption button size is reduced by 2 in width and 3 in height, then each side
        /// is raised to at least 20. For example, 36x22 becomes 34x19 and then 34x20.
        /// </summary>
        internal static Size ButtonSize
        {
            get
            {
                Size size = SystemInformation.CaptionButtonSize;
                size.Width -= 2;
                size.Height -= 3;
                size.Width = Math.Max(size.Width, 20);
                size.Height = Math.Max(size.Height, 20);
                return size;
            }
        }

        /// <summary>
        /// A disabled button answers Caption, so the point behaves like the title bar. Restore
        /// shares the Maximize code, and any other style gives Nowhere.
        /// </summary>
        public HitTestCode HitTestCode
        {
            get
            {
                if (!Enabled)
                {
                    return HitTestCode.Caption;
                }

                switch (style)
                {
                    case CaptionButtonStyle.Close:
                        return HitTestCode.Close;
                    case CaptionButtonStyle.Maximize:
                        return HitTestCode.Maximize;
                    case CaptionButtonStyle.Minimize:
                        return HitTestCode.Minimize;
                    case CaptionButtonStyle.Restore:
                        return HitTestCode.Maximize;
                    default:
                        return HitTestCode.Nowhere;
                }
            }
        }

        public CaptionButtonStyle Style
        {
            get { return style; }
        }

        /// <summary>
        /// Setting the state does not repaint; the caller must call Paint afterwards.
        /// </summary>
        public CaptionButtonState State
        {
            get { return state; }
            set { state = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// The subscription made here keeps this instance reachable from the theme event until
        /// Dispose is called.
        /// </summary>
        public CaptionButton(ICaptionButtonContainer skin, CaptionButtonStyle style, bool isFlat)
        {
            this.skin = skin;
            this.style = style;
            this.isFlat = isFlat;
            if (isFlat)
            {
                Bounds.Width = 29;
                Bounds.Height = 22;
            }

            UpdateColorTableDependentColors();
            MetroTheme.ColorTableChanged += MetroThemeOnColorTableChanged;
        }


        /// <summary>
        /// Builds the eight vertices of the rectangle with each corner clipped by one pixel. For r
        /// = (0, 0, 10, 8) they are (1,0), (8,0), (9,1), (9,6), (8,7), (1,7), (0,6) and (0,1).
        /// </summary>
        private static Point[] GetPoints(Rectangle r)
        {
            return new[] { new Point(r.X + 1, r.Y), new Point(r.Right - 2, r.Y),
                new Point(r.Right - 1, r.Y + 1), new Point(r.Right - 1, r.Bottom - 2),
                new Point(r.Right - 2, r.Bottom - 1), new Point(r.X + 1, r.Bottom - 1),
                new Point(r.X, r.Bottom - 2), new Point(r.X, r.Y + 1) };
        }

        public void Dispose()
        {
            MetroTheme.ColorTableChanged -= MetroThemeOnColorTableChanged;
        }

        /// <summary>
        /// The flat style fills bounds with the hover or pushed background. The gradient style
        /// draws an outer clipped border, a vertical gradient, an inner border and a radial glow,
        /// plus a dark overlay when the button is pressed.
        /// </summary>
        protected virtual void DrawSystemButtonHighlight(Graphics graphics, Rectangle bounds, bool pressed)
        {
            if (isFlat)
            {
                using (SolidBrush brush = new SolidBrush(HighlightColor(pressed)))
                {
                    graphics.FillRectangle(brush, bounds);
                }
            }
            else
            {
                // alpha stays 1, so each A * alpha below keeps the colour's own alpha. high is 1
                // only when pressed, which gives the overlay an alpha of 50.
                double alpha = 1, high = pressed ? 1 : 0;

                // The rectangle is shrunk by one pixel per side below; anything smaller than 4
                // would leave no room for the inner parts.
                if (bounds.Height < 4 || bounds.Width < 4)
                {
                    return;
                }

                // The smoothing mode is restored at the end of this branch, so later drawing on
                // the same Graphics is unaffected.
                SmoothingMode mode = graphics.SmoothingMode;
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                // Outer border
                using (Pen pen = new Pen(Color.FromArgb((int)(SystemButtonBorder.A * alpha), SystemButtonBorder)))
                {
                    graphics.DrawPolygon(pen, GetPoints(bounds));
                }

                // Everything after the outer border is drawn one pixel inside it, so the fills do
                // not cover it.
                bounds.Inflate(-1, -1);

                Color bgc = Color.FromArgb((int)(SystemButtonBackground.A * alpha), SystemButtonBackground);
                Color hc = Color.FromArgb((int)(SystemButtonHighlight.A * alpha), SystemButtonHighlight);

                using (LinearBrush brush = new LinearBrush(bounds, bgc, hc, LinearGradientMode.Vertical))
                {
                    // The factors give the share of the second colour (hc) at each height. The
                    // share falls from 0.7 at the top to 0.4 at 45%, drops at once to 0 at that
                    // same position, then rises to 0.2 at the bottom, which draws a hard band edge
                    // across the button.
                    Blend blend = new Blend(4);
                    blend.Positions[0] = 0.0f;
                    blend.Factors[0] = 0.7f;
                    blend.Positions[1] = 0.45f;
                    blend.Factors[1] = 0.4f;
                    blend.Positions[2] = 0.45f;
                    blend.Factors[2] = 0.0f;
                    blend.Positions[3] = 1.0f;
                    blend.Factors[3] = 0.2f;
                    brush.Brush.Blend = blend;

                    graphics.FillRectangle(brush.Brush, bounds);
                }

                // Inner border
                using (Pen pen = new Pen(Color.FromArgb((int)(SystemButtonHighlight.A * alpha), SystemButtonHighlight)))
                {
                    graphics.DrawPolygon(pen, GetPoints(bounds));
                }

                // A glow from an ellipse inscribed in the inner rectangle. Its centre is the
                // highlight colour at 75% of its alpha, and it fades to transparent at the edge.
                using (GraphicsPath path = new GraphicsPath())
                {
                    path.AddEllipse(bounds);

                    using (PathGradientBrush brush = new PathGradientBrush(path))
                    {
                        brush.CenterColor = Color.FromArgb((int)(SystemButtonHighlight.A * 0.75 * alpha), SystemButtonHighlight);
                        brush.SurroundColors = new Color[] { Color.Transparent };
                        // For a path gradient, position 0 is the outline and 1 is the centre. The
                        // glow therefore reaches 80% of the centre colour halfway in.
                        Blend blend = new Blend(3);
                        blend.Positions[0] = 0.0f;
                        blend.Factors[0] = 0.0f;
                        blend.Positions[1] = 0.5f;
                        blend.Factors[1] = 0.8f;
                        blend.Positions[2] = 1.0f;
                        blend.Factors[2] = 1.0f;
                        brush.Blend = blend;

                        graphics.FillRectangle(brush, bounds);
                    }
                }

                if (high != 0)
                {
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb((int)(50 * high), SystemButtonPushed)))
                    {
                        graphics.FillRectangle(brush, bounds);
                    }
                }

                graphics.SmoothingMode = mode;
            }
        }

        /// <summary>
        /// Uses the state and style passed in, not the fields. The centre uses integer halves, so
        /// bounds (10, 4, 29, 22) give x = 24 and y = 15. A style outside the four cases draws
        /// nothing.
        /// </summary>
        public void DrawGlyph(Graphics graphics, Rectangle bounds, CaptionButtonState state, CaptionButtonStyle style)
        {
            int x = bounds.Left + bounds.Width / 2;
            int y = bounds.Top + bounds.Height / 2;

            switch (style)
            {
                case CaptionButtonStyle.Minimize:
                    DrawMinimizeGlyph(graphics, x, y, state);
                    break;
                case CaptionButtonStyle.Maximize:
                    DrawMaximizeGlyph(graphics, x, y, state);
                    break;
                case CaptionButtonStyle.Restore:
                    DrawRestoreGlyph(graphics, x, y, state);
                    break;
                case CaptionButtonStyle.Close:
                    // Tool windows have only a close button; it is drawn with the close glyph
                    // too.
                    DrawCloseGlyph(graphics, x, y, state);
                    break;
            }
        }

        /// <summary>
        /// The flat style draws two diagonals, each three pixels thick, for an X of about 9x9 in
        /// the state's colour. The gradient style draws a thicker X shaded from SystemGlyph1 to
        /// SystemGlyph2, then white lines under its feet as an emboss.
        /// </summary>
        protected virtual void DrawCloseGlyph(Graphics graphics, int x, int y, CaptionButtonState state)
        {
            if (isFlat)
            {
                using (Pen pen = new Pen(GlyphColor(state)))
                {
                    graphics.DrawLine(pen, x - 4, y - 4, x + 4, y + 4);
                    graphics.DrawLine(pen, x - 3, y - 4, x + 4, y + 3);
                    graphics.DrawLine(pen, x - 3, y - 5, x + 5, y + 3);
                    graphics.DrawLine(pen, x + 4, y - 5, x - 4, y + 3);
                    graphics.DrawLine(pen, x + 4, y - 4, x - 3, y + 3);
                    graphics.DrawLine(pen, x + 5, y - 4, x - 3, y + 4);

                    // Returning inside the using block still disposes the pen.
                    return;
                }
            }

            using (LinearBrush brush = new LinearBrush(
                new Point(x, y - 3), new Point(x, y + 6), SystemGlyph1, SystemGlyph2))
            {
                using (Pen pen = new Pen(brush.Brush))
                {
                    graphics.DrawLine(pen, x - 4, y - 3, x + 2, y + 4);
                    graphics.DrawLine(pen, x - 3, y - 3, x + 3, y + 4);
                    graphics.DrawLine(pen, x - 2, y - 3, x + 4, y + 4);
                    graphics.DrawLine(pen, x + 2, y - 3, x - 4, y + 4);
                    graphics.DrawLine(pen, x + 3, y - 3, x - 3, y + 4);
                    graphics.DrawLine(pen, x + 4, y - 3, x - 2, y + 4);
                }
            }

            using (Pen pen = new Pen(SystemGlyphHighlight))
            {
                graphics.DrawLine(pen, x - 5, y + 5, x - 2, y + 5);
                graphics.DrawLine(pen, x + 2, y + 5, x + 5, y + 5);
                graphics.DrawLine(pen, x - 2, y + 5, x, y + 3);
                graphics.DrawLine(pen, x, y + 3, x + 1, y + 4);
            }
        }

        /// <summary>
        /// The flat style draws a 10x10 outline (DrawRectangle with size 9 covers ten pixels) with
        /// two extra rows thickening the top edge. The gradient style draws a three-row title bar
        /// and outline, then white highlight lines.
        /// </summary>
        protected virtual void DrawMaximizeGlyph(Graphics graphics, int x, int y, CaptionButtonState state)
        {
            if (isFlat)
            {
                using (Pen pen = new Pen(GlyphColor(state)))
                {
                    graphics.DrawRectangle(pen, x - 4, y - 5, 9, 9);
                    graphics.DrawLine(pen, x - 4, y - 4, x + 5, y - 4);
                    graphics.DrawLine(pen, x - 4, y - 3, x + 5, y - 3);

                    return;
                }
            }

            // Moves the gradient glyph up one pixel; the brush end points below are computed from
            // the shifted y.
            --y;
            using (LinearBrush brush = new LinearBrush(
                new Point(x, y - 3), new Point(x, y + 6), SystemGlyph1, SystemGlyph2))
            {
                using (Pen pen = new Pen(brush.Brush))
                {
                    graphics.DrawLine(pen, x - 4, y - 1, x + 4, y - 1);
                    graphics.DrawLine(pen, x - 4, y, x + 4, y);
                    graphics.DrawLine(pen, x - 4, y + 1, x + 4, y + 1);
                    graphics.DrawLine(
                        pen,
                        new Point(x - 4, y - 1), new Point(x - 4, y + 5));
                    graphics.DrawLine(
                        pen,
                        new Point(x + 4, y - 1), new Point(x + 4, y + 5));
                    graphics.DrawLine(
                        pen,
                        new Point(x - 4, y + 5), new Point(x + 4, y + 5));
                }
            }

            using (Pen pen = new Pen(SystemGlyphHighlight))
            {
                graphics.DrawLine(pen, x - 3, y + 2, x + 3, y + 2);
                graphics.DrawLine(pen, x - 4, y + 6, x + 4, y + 6);
            }
        }

        /// <summary>
        /// Draws two overlapping window outlines: a front box at the lower left and the top and
        /// right edges of a back box behind it.
        /// </summary>
        protected virtual void DrawRestoreGlyph(Graphics graphics, int x, int y, CaptionButtonState state)
        {
            if (isFlat)
            {
                using (Pen pen = new Pen(GlyphColor(state)))
                {
                    graphics.DrawRectangle(
                        pen,
                        x - 4, y - 2, 7, 6);
                    graphics.DrawLine(
                        pen,
                        x - 4, y - 1, x + 2, y - 1);
                    graphics.DrawLine(
                        pen,
                        x - 2, y - 5, x + 5, y - 5);
                    graphics.DrawLine(
                        pen,
                        x - 2, y - 4, x + 5, y - 4);
                    graphics.DrawLine(
                        pen,
                        x - 2, y - 2, x - 2, y - 5);
                    graphics.DrawLine(
                        pen,
                        x + 5, y - 5, x + 5, y + 1);
                    graphics.DrawLine(
                        pen,
                        x + 3, y + 1, x + 5, y + 1);

                    return;
                }
            }

            using (LinearBrush brush = new LinearBrush(
                new Point(x, y - 3), new Point(x, y + 6), SystemGlyph1, SystemGlyph2))
            {
                using (Pen pen = new Pen(brush.Brush))
                {
                    graphics.DrawLine(pen, x - 4, y + 4, x + 2, y + 4);
                    graphics.DrawLine(pen, x - 4, y + 4, x - 4, y - 1);
                    graphics.DrawLine(pen, x + 2, y + 4, x + 2, y - 1);
                    graphics.DrawLine(pen, x - 4, y - 1, x + 2, y - 1);
                    graphics.DrawLine(pen, x - 4, y, x + 2, y);
                    graphics.DrawLine(pen, x - 2, y - 2, x - 2, y - 4);
                    graphics.DrawLine(pen, x - 2, y - 4, x + 4, y - 4);
                    graphics.DrawLine(pen, x - 2, y - 3, x + 4, y - 3);
                    graphics.DrawLine(pen, x + 4, y - 3, x + 4, y + 1);
                    graphics.DrawLine(pen, x + 4, y + 1, x + 2, y + 1);
                }
            }

            using (Pen pen = new Pen(SystemGlyphHighlight))
            {
                graphics.DrawLine(pen, x - 4, y + 5, x + 2, y + 5);
                graphics.DrawLine(pen, x + 3, y + 2, x + 4, y + 2);
            }
        }

        /// <summary>
        /// A flat bar two pixels high sits 3 to 4 pixels below the centre; the gradient bar is
        /// shifted up one pixel and has a white line beneath it.
        /// </summary>
        protected virtual void DrawMinimizeGlyph(Graphics graphics, int x, int y, CaptionButtonState state)
        {
            if (isFlat)
            {
                using (Pen pen = new Pen(GlyphColor(state)))
                {
                    graphics.DrawLine(pen, x - 4, y + 3, x + 4, y + 3);
                    graphics.DrawLine(pen, x - 4, y + 4, x + 4, y + 4);

                    return;
                }
            }

            --y;
            using (LinearBrush brush = new LinearBrush(
                new Point(x, y + 2), new Point(x, y + 6), SystemGlyph1, SystemGlyph2))
            {
                using (Pen pen = new Pen(brush.Brush))
                {
                    graphics.DrawLine(pen, x - 4, y + 4, x + 2, y + 4);
                    graphics.DrawLine(pen, x - 4, y + 5, x + 2, y + 5);
                }
            }

            using (Pen pen = new Pen(SystemGlyphHighlight))
            {
                graphics.DrawLine(pen, x - 4, y + 6, x + 2, y + 6);
            }
        }

        /// <summary>
        /// Rectangles of 6 pixels or less in either direction are not drawn. An exception thrown
        /// while drawing is caught and dropped, so the button can be left partly painted.
        /// </summary>
        private void DrawSystemButton(
            Graphics graphics, CaptionButtonState state, CaptionButtonStyle style, Rectangle bounds)
        {
            try
            {
                if (bounds.Width > 6 && bounds.Height > 6)
                {
                    // Normal and Disabled get no background, only the glyph.
                    if (state == CaptionButtonState.Hover || state == CaptionButtonState.Pressed)
                    {
                        DrawSystemButtonHighlight(graphics, bounds, state == CaptionButtonState.Pressed);
                    }
                    DrawGlyph(graphics, bounds, state, style);
                }
            }
            catch { }
        }

        /// <summary>
        /// The override point for painting; it always draws into this.Bounds with this.Style.
        /// </summary>
        protected virtual void Paint(Graphics g, CaptionButtonState state)
        {
            DrawSystemButton(g, state, this.Style, this.Bounds);
        }

        /// <summary>
        /// An enabled Normal button in an inactive container is painted as Disabled. Pressed and
        /// Hover pass through unchanged. An enabled button whose State is Disabled matches no case,
        /// so nothing is drawn.
        /// </summary>
        public void Paint(Graphics g)
        {
            if (!this.Visible)
            {
                return;
            }

            if (Enabled)
            {
                switch (this.State)
                {
                    case CaptionButtonState.Normal:
                        if (skin != null && !skin.IsActive)
                        {
                            Paint(g, CaptionButtonState.Disabled);
                        }
                        else
                        {
                            Paint(g, CaptionButtonState.Normal);
                        }
                        break;
                    case CaptionButtonState.Pressed:
                        Paint(g, CaptionButtonState.Pressed);
                        break;
                    case CaptionButtonState.Hover:
                        Paint(g, CaptionButtonState.Hover);
                        break;
                }
            }
            else
            {
                Paint(g, CaptionButtonState.Disabled);
            }
        }

        /// <summary>
        /// Used only by the flat glyphs; Normal and any state not listed get FlatGlyph.
        /// </summary>
        private Color GlyphColor(CaptionButtonState state)
        {
            switch (state)
            {
                case CaptionButtonState.Disabled:
                    return FlatGlyphDisabled;
                case CaptionButtonState.Pressed:
                    return FlatGlyphPushed;
                case CaptionButtonState.Hover:
                    return FlatGlyphHovered;
                default:
                    return FlatGlyph;
            }
        }

        private Color HighlightColor(bool pressed)
        {
            if (!pressed)
            {
                return FlatGlyphHoverBackground;
            }

            return FlatGlyphPushedBackground;
        }

        /// <summary>
        /// Only the cached colours change; the button is not repainted here.
        /// </summary>
        private void MetroThemeOnColorTableChanged(object sender, EventArgs eventArgs)
        {
            UpdateColorTableDependentColors();
        }

        private void UpdateColorTableDependentColors()
        {
            SystemButtonHighlight = MetroTheme.ColorTable.CaptionButtonHighlight;
            SystemButtonBackground = MetroTheme.ColorTable.CaptionButtonBackground;
            FlatGlyph = MetroTheme.ColorTable.CaptionGlyphNormalColor;
            FlatGlyphHovered = MetroTheme.ColorTable.CaptionGlyphHoverColor;
            FlatGlyphPushed = MetroTheme.ColorTable.CaptionGlyphPushedColor;
            FlatGlyphHoverBackground = MetroTheme.ColorTable.CaptionButtonHoverColor;
            FlatGlyphPushedBackground = MetroTheme.ColorTable.CaptionButtonPushedColor;
        }
    }
}
