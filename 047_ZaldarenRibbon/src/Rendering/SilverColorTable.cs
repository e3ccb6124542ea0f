/*
 * Gives the ribbon a fixed silver palette and its own way of painting a hovered normal tab and the
 * client panel. The constructor assigns literal RGB values to colour properties inherited from
 * Office2007ColorTable, so nothing depends on system settings, and properties it does not touch
 * keep what the base class set. The two overrides read no state but their arguments and
 * RibbonTabStripNormalTabHighlightEdge. They paint straight onto the supplied Graphics and dispose
 * every brush, path and pen they create before returning.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Ribbon.Rendering
{
    public class SilverColorTable : Office2007ColorTable
    {
        #region Constructors
        /// <summary>
        /// Sets the silver values group by group: tab strip, ribbon body, chunks, buttons, popups,
        /// scroll bars, status bar, title bar, window frame, system buttons and gallery. Each
        /// colour is fully opaque except HighlightShineColor, whose alpha of 200 lets what lies
        /// underneath show through.
        /// </summary>
        public SilverColorTable()
        {
            this.RibbonTabStripBackground = Color.FromArgb(208, 212, 221);
            this.RibbonTabStripNormalTabText = Color.FromArgb(76, 83, 92);
            this.RibbonTabStripSelectedTabText = Color.FromArgb(76, 83, 92);
            this.RibbonTabStripSelectedTabEdge = Color.FromArgb(190, 190, 190);
            this.RibbonTabStripSelectedTabCenter1 = Color.FromArgb(242, 247, 250);
            this.RibbonTabStripSelectedTabCenter2 = Color.FromArgb(225, 230, 239);
            this.RibbonTabStripSelectedTabPadding = Color.FromArgb(246, 247, 248);
            // DrawNormalTabHighlight below uses this for the outline of the hovered tab.
            this.RibbonTabStripNormalTabHighlightEdge = Color.FromArgb(189, 190, 193);

            this.RibbonBackground = Color.FromArgb(199, 201, 210);
            this.RibbonTabBackground = Color.FromArgb(213, 219, 231);
            this.RibbonTabEdge = Color.FromArgb(190, 190, 190);

            this.RibbonChunkDarkEdge1 = Color.FromArgb(189, 191, 193);
            this.RibbonChunkDarkEdge2 = Color.FromArgb(133, 133, 133);
            this.RibbonChunkHighlightEdge = Color.White;
            this.RibbonChunkTextArea1 = Color.FromArgb(223, 227, 239);
            this.RibbonChunkTextArea2 = Color.FromArgb(195, 199, 209);
            this.RibbonChunkTextAreaHighlight1 = Color.FromArgb(222, 226, 238);
            this.RibbonChunkTextAreaHighlight2 = Color.FromArgb(179, 185, 199);
            this.RibbonChunkText = Color.FromArgb(83, 84, 89);

            this.ButtonGroupBackground = Color.FromArgb(231, 234, 238);
            this.ButtonGroupEdge1 = Color.FromArgb(203, 203, 204);
            this.ButtonGroupEdge2 = Color.FromArgb(164, 165, 165);

            this.RibbonText = Color.FromArgb(76, 83, 92);
            this.RibbonDisabledText = Color.FromArgb(141, 141, 141);
            this.PopupDisabledText = Color.FromArgb(167, 167, 167);

            this.RibbonComboBorder = Color.FromArgb(169, 177, 184);
            this.RibbonComboButton = Color.FromArgb(218, 224, 231);
            this.RibbonArrow = Color.FromArgb(124, 124, 124);

            this.PopupBackground = Color.FromArgb(250, 250, 250);
            this.PopupBorder = Color.FromArgb(134, 134, 134);
            this.MenuMargin = Color.FromArgb(239, 239, 239);
            this.MenuSeparator = Color.FromArgb(197, 197, 197);


            this.ScrollButtonBackground = Color.FromArgb(180, 185, 194);
            this.ScrollButtonDisabledBackground = Color.FromArgb(224, 228, 232);
            this.ScrollBarBackground = Color.FromArgb(239, 239, 239);
            this.ScrollBarWidgetBorder = Color.FromArgb(60, 127, 177);
            this.ScrollBarWidgetGlass = Color.FromArgb(175, 222, 247);
            this.ScrollBarHighlightColor = Color.FromArgb(169, 219, 246);

            this.StatusBarBackground1 = Color.FromArgb(169, 175, 182);
            this.StatusBarBackground2 = Color.FromArgb(231, 232, 235);
            this.StatusBarOuterBorder = Color.FromArgb(172, 175, 183);
            this.StatusBarInnerBorder = Color.FromArgb(231, 232, 235);
            this.StatusBarText = Color.FromArgb(35, 38, 42);

            this.InformationBackground = Color.FromArgb(228, 228, 240);
            this.InformationBorder = Color.FromArgb(118, 118, 118);
            this.InformationText = Color.FromArgb(76, 76, 76);

            this.StatusBarExtendedBackground1 = Color.FromArgb(227, 228, 232);
            this.StatusBarExtendedBackground2 = Color.FromArgb(174, 180, 186);

            this.HighlightColor = Color.FromArgb(255, 216, 68);
            this.HighlightShineColor = Color.FromArgb(200, Color.White);
            this.HighlightBorderColor = Color.FromArgb(183, 158, 115);

            this.PushedColor = Color.FromArgb(255, 90, 0);

            this.RibbonComboBackground = Color.FromArgb(232, 234, 236);

            this.PopupHeading = Color.FromArgb(235, 235, 235);
            this.PopupResizeGripper = Color.FromArgb(201, 201, 201);
            this.PopupText = Color.FromArgb(76, 83, 92);

            this.QatBackground = Color.FromArgb(214, 219, 227);
            this.QatForeground = Color.FromArgb(76, 83, 92);

            this.RibbonChunkPushed = Color.FromArgb(177, 183, 193);

            this.CheckBoxBackground = Color.FromArgb(248, 248, 248);
            this.CheckBoxBorder = Color.FromArgb(155, 157, 160);
            this.CheckBoxHotBorder = Color.FromArgb(155, 157, 160);

            this.ToolBarBackground1 = Color.FromArgb(243, 244, 250);
            this.ToolBarBackground2 = Color.FromArgb(225, 226, 236);
            this.ToolBarBackground3 = Color.FromArgb(153, 151, 181);
            this.ToolBarChevron1 = Color.FromArgb(179, 178, 200);
            this.ToolBarChevron2 = Color.FromArgb(118, 116, 146);

            this.SeparatorDark = Color.FromArgb(171, 175, 180);
            this.SeparatorLight = Color.FromArgb(232, 234, 237);

            this.StatusBarGripper = Color.FromArgb(112, 118, 126);
            this.StatusBarGripperHighlight = Color.FromArgb(205, 208, 217);

            this.ActiveTitleBarBackgroundDark = Color.FromArgb(186, 193, 202);
            this.ActiveTitleBarBackgroundLight = Color.FromArgb(233, 238, 247);
            this.InactiveTitleBarBackgroundDark = Color.FromArgb(221, 224, 229);
            this.InactiveTitleBarBackgroundLight = Color.FromArgb(244, 247, 251);
            this.ActiveTitleBarBorder = Color.FromArgb(172, 175, 183);
            this.InactiveTitleBarBorder = Color.FromArgb(182, 181, 181);
            this.TitleBarText = Color.FromArgb(92, 98, 106);
            this.InactiveTitleBarText = Color.FromArgb(138, 138, 138);
            this.TitleBarApplicationText = Color.FromArgb(53, 110, 170);

            this.TitleBarToolBarBackground = Color.FromArgb(208, 212, 219);
            this.TitleBarToolBarBorder1 = Color.FromArgb(194, 195, 197);
            this.TitleBarToolBarBorder2 = Color.FromArgb(174, 175, 177);

            this.ApplicationButtonBackground = Color.FromArgb(120, 120, 120);
            this.ApplicationButtonBorder = Color.FromArgb(131, 134, 140);

            this.ActiveWindowFrameBorder = Color.FromArgb(152, 152, 152);
            this.InactiveWindowFrameBorder = Color.FromArgb(204, 204, 204);
            this.ActiveWindowFrameBackground = Color.FromArgb(222, 221, 222);
            this.InactiveWindowFrameBackground = Color.FromArgb(240, 240, 240);

            this.SystemGlyph1 = Color.FromArgb(109, 122, 138);
            this.SystemGlyph2 = Color.FromArgb(136, 153, 176);
            this.SystemGlyphHighlight = Color.FromArgb(255, 255, 255);

            this.SystemButtonBorder = Color.FromArgb(174, 186, 201);
            this.SystemButtonHighlight = Color.FromArgb(251, 252, 253);
            this.SystemButtonBackground = Color.FromArgb(222, 230, 242);
            this.SystemButtonPushed = Color.FromArgb(125, 131, 140);

            this.GalleryBackground = Color.FromArgb(232, 234, 236);

            this.ApplicationPopupBackground1 = Color.FromArgb(195, 201, 208);
            this.ApplicationPopupBackground2 = Color.FromArgb(224, 228, 231);
            this.ApplicationPopupBorder = Color.White;

        }
        #endregion

        #region ColorTable Overrides

        /// <summary>
        /// Paints the hover effect of a non-selected tab in four layers over one six-point outline:
        /// a vertical white wash, a horizontal gold tint, a gold glow from the bottom centre and
        /// the edge line. opacity scales the alpha of every layer and must keep each computed alpha
        /// within 0 to 255. Opacity 1.0 gives alphas 100, 150 and 255. Any opacity above 1 makes
        /// the border's Color.FromArgb throw ArgumentException.
        /// </summary>
        public override void DrawNormalTabHighlight(RenderingContext context, 
            Rectangle bounds, double opacity)
        {
            // Traces the left side upward, cuts both top corners with 2-pixel diagonals and runs
            // down the right side; Right and Bottom are exclusive, hence the -1. The shape is open
            // at the bottom, so DrawLines draws no bottom edge, while FillPolygon closes it
            // implicitly.
            Point[] highlight = new Point[]{    
				new Point(bounds.Left, bounds.Bottom - 1),
				new Point(bounds.Left, bounds.Top + 2),
				new Point(bounds.Left + 2, bounds.Top),

				new Point(bounds.Right - 3, bounds.Top),
				new Point(bounds.Right - 1, bounds.Top + 2),
				new Point(bounds.Right - 1, bounds.Bottom - 1)};

            //draw base highlight
            Color baseColor = Color.FromArgb((int)(100 * opacity), Color.White);
            // Fades from baseColor to Transparent; each Blend factor is the share of the end
            // colour, so a higher factor is more transparent.
            using (LinearGradientBrush highlightBrush = new LinearGradientBrush(bounds, 
                baseColor, Color.Transparent, LinearGradientMode.Vertical))
            {
                // Two stops at 0.5 make a hard step at mid-height. With opacity 1 the alpha runs
                // from about 10 at the top to about 90 just above the middle, drops to about 40
                // right below it and returns to about 10 at the bottom.
                Blend blend = new Blend(4);
                blend.Positions[0] = 0.0f;
                blend.Factors[0] = 0.9f;

                blend.Positions[1] = 0.5f;
                blend.Factors[1] = 0.1f;

                blend.Positions[2] = 0.5f;
                blend.Factors[2] = 0.6f;

                blend.Positions[3] = 1.0f;
                blend.Factors[3] = 0.9f;
                highlightBrush.Blend = blend;

                context.Graphics.FillPolygon(highlightBrush, highlight);
            }


            //draw the shine without rounded corners
            Color baseColor2 = Color.FromArgb((int)(150 * opacity), 246, 205, 50);
            // Horizontal gold tint over the same outline, again fading to Transparent.
            using (LinearGradientBrush shiningBrush = new LinearGradientBrush(bounds, 
                baseColor2, Color.Transparent, LinearGradientMode.Horizontal))
            {
                // Factor 1.0 from 30% to 70% of the width makes the middle band fully transparent,
                // so the tint shows only toward the sides. With opacity 1 the alpha is 90 at both
                // edges and 0 across the centre band.
                Blend blend = new Blend(4);
                blend.Positions[0] = 0.0f;
                blend.Factors[0] = 0.4f;

                blend.Positions[1] = 0.3f;
                blend.Factors[1] = 1.0f;

                blend.Positions[2] = 0.7f;
                blend.Factors[2] = 1.0f;

                blend.Positions[3] = 1.0f;
                blend.Factors[3] = 0.4f;
                shiningBrush.Blend = blend;

                context.Graphics.FillPolygon(shiningBrush, highlight);
            }

            using (GraphicsPath path = new GraphicsPath())
            {

                //create rounded corners
                int height = bounds.Height;
                // The ellipse is widened by a quarter of the width on each side and centred on the
                // bottom edge, so its upper half covers the lower half of the tab. Example: bounds
                // (0,0,40,20) give cornerAdjust 10 and an ellipse at (-10,10) sized 60x20, centred
                // at (20,20).
                int cornerAdjust = bounds.Width / 4;
                path.AddEllipse(bounds.X - cornerAdjust, bounds.Bottom - height / 2,
                    bounds.Width + cornerAdjust * 2, height);

                // The path brush is baseColor2 at the ellipse centre and fades to Transparent at
                // its outline. Filling only the lower half of bounds clips it to a glow rising
                // from the bottom middle. height / 2 is integer division, so a height of 21 fills
                // 10 rows.
                using (PathGradientBrush shiningBrush = new PathGradientBrush(path))
                {
                    shiningBrush.CenterColor = baseColor2;
                    shiningBrush.SurroundColors = new Color[] { Color.Transparent };
                    context.Graphics.FillRectangle(shiningBrush, bounds.X, 
                        bounds.Bottom - height / 2, bounds.Width, height / 2);
                }

            }

            // Drawn last so the outline sits on top of the three fills. Its alpha of 255 × opacity
            // replaces the edge colour's own alpha.
            using (Pen borderPen = new Pen(Color.FromArgb((int)(255 * opacity), 
                RibbonTabStripNormalTabHighlightEdge)))
            {
                context.Graphics.DrawLines(borderPen, highlight);
            }
        }

        /// <summary>
        /// Fills the panel with a fixed three-colour vertical gradient; InterpolationColors
        /// replaces the Black and White passed to the constructor. On a 100-pixel-high panel the
        /// colour goes from (204,207,216) at the top to (187,190,198) at y 75, then darkens faster
        /// to (155,159,166) over the last quarter.
        /// </summary>
        public override void DrawClientPanelBackground(Graphics graphics, Rectangle bounds)
        {
            using (LinearGradientBrush backBrush = new LinearGradientBrush(bounds, 
                Color.Black, Color.White, LinearGradientMode.Vertical))
            {
                // ColorBlend positions must start at 0.0 and end at 1.0, or assigning
                // InterpolationColors throws.
                ColorBlend blend = new ColorBlend(3);
                blend.Positions[0] = 0.0f;
                blend.Colors[0] = Color.FromArgb(204, 207, 216);

                blend.Positions[1] = 0.75f;
                blend.Colors[1] = Color.FromArgb(187, 190, 198);

                blend.Positions[2] = 1.0f;
                blend.Colors[2] = Color.FromArgb(155, 159, 166);

                backBrush.InterpolationColors = blend;

                graphics.FillRectangle(backBrush, bounds);
            }
        }

        #endregion

    }
}
