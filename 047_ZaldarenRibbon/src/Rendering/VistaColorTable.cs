/*
 * A color table derived from the base ribbon color table. It overwrites the inherited color
 * properties in its constructor and replaces three drawing routines: the highlight on an
 * unselected tab, the client panel background and the status bar separator. Each draw method
 * builds GDI+ gradient brushes from the bounds it is given and disposes them after filling. In the
 * tab highlight, opacity scales every alpha value, so 0 draws nothing visible and 1 draws at full
 * strength.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Ribbon.Rendering
{
    public class VistaColorTable : Office2007ColorTable
    {
        /// <summary>
        /// Only assignments: each value overrides the matching base-table property for later reads
        /// by the renderers. Three-argument FromArgb yields opaque colors, and the two-argument
        /// forms below pair an alpha with white.
        /// </summary>
        public VistaColorTable()
        {
            // Tab strip colors
            RibbonTabStripBackground = Color.FromArgb(83, 83, 83);
            RibbonTabStripNormalTabText = Color.White;
            RibbonTabStripSelectedTabText = Color.Black;
            RibbonTabStripSelectedTabEdge = Color.FromArgb(190, 190, 190);
            RibbonTabStripSelectedTabCenter1 = Color.FromArgb(241, 242, 242);
            RibbonTabStripSelectedTabCenter2 = Color.FromArgb(205, 210, 217);
            RibbonTabStripSelectedTabPadding = Color.FromArgb(247, 247, 247);
            RibbonTabStripNormalTabHighlightEdge = Color.FromArgb(158, 155, 150);

            // Ribbon strip colors
            RibbonBackground = Color.FromArgb(75, 75, 75);
            RibbonTabBackground = Color.FromArgb(180, 187, 197);
            RibbonTabEdge = Color.FromArgb(190, 190, 190);
            RibbonChunkDarkEdge1 = Color.FromArgb(174, 176, 180);
            RibbonChunkDarkEdge2 = Color.FromArgb(129, 129, 129);
            RibbonChunkTextArea1 = Color.FromArgb(182, 184, 184);
            RibbonChunkTextArea2 = Color.FromArgb(159, 160, 160);
            RibbonChunkHighlightEdge = Color.White;
            RibbonChunkTextAreaHighlight1 = Color.FromArgb(170, 171, 171);
            RibbonChunkTextAreaHighlight2 = Color.FromArgb(109, 110, 110);
            RibbonChunkText = Color.White;
            ButtonGroupBackground = Color.FromArgb(206, 213, 215);
            ButtonGroupEdge1 = Color.FromArgb(179, 188, 191);
            ButtonGroupEdge2 = Color.FromArgb(134, 143, 151);
            RibbonText = Color.FromArgb(70, 70, 70);
            RibbonDisabledText = Color.FromArgb(141, 141, 141);
            PopupDisabledText = Color.FromArgb(167, 167, 167);
            RibbonComboBorder = Color.FromArgb(137, 137, 137);
            RibbonComboButton = Color.FromArgb(218, 224, 231);
            RibbonArrow = Color.FromArgb(124, 124, 124);

            // Popup color
            PopupBackground = Color.FromArgb(250, 250, 250);
            PopupBorder = Color.FromArgb(134, 134, 134);

            //MenuStrip
            MenuMargin = Color.FromArgb(239, 239, 239);
            MenuSeparator = Color.FromArgb(197, 197, 197);

            // Scrollbutton and scrollbar
            ScrollButtonBackground = Color.FromArgb(180, 185, 194);
            ScrollButtonDisabledBackground = Color.FromArgb(224, 228, 232);
            ScrollBarBackground = Color.FromArgb(235, 237, 239);
            ScrollBarWidgetBorder = Color.FromArgb(96, 111, 148);
            ScrollBarWidgetGlass = Color.FromArgb(190, 202, 219);
            ScrollBarHighlightColor = Color.FromArgb(170, 203, 246);
            
            // Statusbar
            StatusBarBackground1 = Color.FromArgb(66, 70, 81);
            StatusBarBackground2 = Color.FromArgb(60, 60, 60);
            StatusBarOuterBorder = Color.FromArgb(65, 65, 65);
            StatusBarInnerBorder = Color.FromArgb(67, 71, 82);
            StatusBarText = Color.White;

            // InfoBar
            InformationBackground = Color.FromArgb(231, 231, 241);
            InformationBorder = Color.FromArgb(118, 118, 118);
            InformationText = Color.FromArgb(93, 93, 93);

            // Extended statusbar
            StatusBarExtendedBackground1 = Color.FromArgb(198, 197, 198);
            StatusBarExtendedBackground2 = Color.FromArgb(68, 67, 66);

            // Shared mouse states
            HighlightColor = Color.FromArgb(255, 216, 68);
            // Alpha 200 of 255 makes this white about 78 percent opaque.
            HighlightShineColor = Color.FromArgb(200, Color.White);
            HighlightBorderColor = Color.FromArgb(183, 158, 115);
            PushedColor = Color.FromArgb(255, 90, 0);

            // Other
            RibbonComboBackground = Color.FromArgb(232, 232, 232);
            PopupHeading = Color.FromArgb(235, 235, 235);
            PopupResizeGripper = Color.FromArgb(201, 201, 201);
            PopupText = Color.FromArgb(0, 0, 0);
            QatBackground = Color.FromArgb(133, 135, 137);
            QatForeground = Color.FromArgb(255, 255, 255);
            RibbonChunkPushed = Color.FromArgb(158, 163, 172);
            CheckBoxBackground = Color.FromArgb(245, 245, 245);
            CheckBoxBorder = Color.FromArgb(132, 132, 132);
            CheckBoxHotBorder = Color.FromArgb(132, 132, 132);

            // ToolBar
            ToolBarBackground1 = Color.FromArgb(205, 208, 213);
            ToolBarBackground2 = Color.FromArgb(187, 192, 199);
            ToolBarBackground3 = Color.FromArgb(148, 156, 166);
            ToolBarChevron1 = Color.FromArgb(178, 183, 191);
            ToolBarChevron2 = Color.FromArgb(76, 83, 92);

            // Separator
            SeparatorDark = Color.FromArgb(155, 160, 164);
            SeparatorLight = Color.FromArgb(228, 231, 234);

            // Status bar
            StatusBarGripper = Color.FromArgb(37, 37, 37);
            StatusBarGripperHighlight = Color.FromArgb(204, 204, 204);

            // TitleBar
            ActiveTitleBarBackgroundDark = Color.FromArgb(47, 48, 48);
            // The four-argument form takes alpha first, so this is white at alpha 20, nearly
            // transparent.
            ActiveTitleBarBackgroundLight = Color.FromArgb(20, 255, 255, 255);
            InactiveTitleBarBackgroundDark = Color.FromArgb(146, 146, 146);
            InactiveTitleBarBackgroundLight = Color.FromArgb(153, 153, 153);
            ActiveTitleBarBorder = Color.FromArgb(65, 65, 65);
            InactiveTitleBarBorder = Color.FromArgb(158, 158, 158);
            TitleBarText = Color.White;
            InactiveTitleBarText = Color.FromArgb(225, 225, 225);
            TitleBarApplicationText = Color.FromArgb(139, 209, 227);
            TitleBarToolBarBackground = Color.FromArgb(67, 67, 67);
            TitleBarToolBarBorder1 = Color.FromArgb(87, 89, 101);
            TitleBarToolBarBorder2 = Color.FromArgb(38, 38, 38);
            ApplicationButtonBackground = Color.FromArgb(120, 120, 120);
            ApplicationButtonBorder = Color.FromArgb(46, 46, 46);
            ActiveWindowFrameBorder = Color.FromArgb(47, 47, 47);
            InactiveWindowFrameBorder = Color.FromArgb(146, 146, 146);
            ActiveWindowFrameBackground = Color.FromArgb(102, 102, 102);
            InactiveWindowFrameBackground = Color.FromArgb(171, 171, 171);
            SystemGlyph1 = Color.FromArgb(129, 128, 128);
            SystemGlyph2 = Color.FromArgb(159,170, 184);
            SystemGlyphHighlight = Color.Transparent;
            SystemButtonBorder = Color.FromArgb(87, 95, 104);
            SystemButtonHighlight = Color.FromArgb(218, 223, 227);
            SystemButtonBackground = Color.FromArgb(91, 105, 123);
            SystemButtonPushed = Color.FromArgb(0, 0, 0);
            GalleryBackground = Color.FromArgb(218, 226, 226);

            // Popup 
            ApplicationPopupBackground1 = Color.FromArgb(47, 47, 47);
            ApplicationPopupBackground2 = Color.FromArgb(82, 82, 82);
            // White at alpha 65, roughly a quarter opaque.
            ApplicationPopupBorder = Color.FromArgb(65, Color.White);
        }

        public override void DrawNormalTabHighlight(RenderingContext context, Rectangle bounds, double opacity)
        {
            // Six points trace the tab outline with 2-pixel cut corners at the top. The same array
            // is filled as a closed polygon and later stroked with DrawLines, which leaves the
            // bottom open. Right and bottom are pulled in by one pixel so the stroke stays inside
            // bounds.
            Point[] points = new Point[]
            {
                new Point(bounds.Left, bounds.Bottom - 1),
                new Point(bounds.Left, bounds.Top + 2),
                new Point(bounds.Left + 2, bounds.Top),
                new Point(bounds.Right - 3, bounds.Top),
                new Point(bounds.Right - 1, bounds.Top + 2),
                new Point(bounds.Right - 1, bounds.Bottom - 1)
            };

            // Fill the highlight
            Color color = Color.FromArgb((int)((double)100 * opacity), Color.White);
            // The fill alpha is 100 times opacity, so 0.5 gives 50. The outline below uses 255
            // times opacity, and FromArgb rejects an alpha above 255, so opacity must stay between
            // 0 and 1.
            LinearGradientBrush highlightGradientBrush = new LinearGradientBrush(bounds, color, Color.Transparent, LinearGradientMode.Vertical);
            // Each factor is how far toward Transparent the gradient has moved. Factor 0 at the
            // top keeps the full highlight color, 0.65 at 45 percent down fades it most, and 0.5
            // at the bottom brings part of it back.
            Blend blend = new Blend(3);
            blend.Positions[0] = 0;
            blend.Factors[0] = 0;
            blend.Positions[1] = 0.45f;
            blend.Factors[1] = 0.65f;
            blend.Positions[2] = 1;
            blend.Factors[2] = 0.5f;
            highlightGradientBrush.Blend = blend;
            context.Graphics.FillPolygon(highlightGradientBrush, points);
            highlightGradientBrush.Dispose();

            // Draw the shine
            Color shine1 = Color.FromArgb((int)((double)150 * opacity), 246, 205, 50);
            // The shine's alpha also scales with opacity, starting from 150.
            using (GraphicsPath shinePath = new GraphicsPath())
			{
				// The ellipse is as tall as the tab, extends a quarter of the width past each side
				// and is centred on the bottom edge. For bounds 80 wide and 24 high, x=20, giving
				// an ellipse 120 wide starting at X-20 with its top at Bottom-12.
				int y = bounds.Height;
				int x = bounds.Width / 4;
				shinePath.AddEllipse(bounds.X - x, bounds.Bottom - y / 2, bounds.Width + x * 2, y);
				using (PathGradientBrush pgBrush = new PathGradientBrush(shinePath))
				{
					pgBrush.CenterColor = shine1;
					pgBrush.SurroundColors = new Color[] { Color.Transparent };
					// Only the upper half of the ellipse, from Bottom - y/2 to Bottom, is filled.
					// The glow rises from the tab's bottom edge, fading from the centre color to
					// transparent at the rim.
					context.Graphics.FillRectangle(pgBrush, bounds.X, bounds.Bottom - y / 2, bounds.Width, y / 2);
				}
				// Outline alpha is 255 times opacity, so at full opacity the edge color is drawn
				// opaque.
				using (Pen borderPen = new Pen(Color.FromArgb((int)(255 * opacity), RibbonTabStripNormalTabHighlightEdge)))
				{
					context.Graphics.DrawLines(borderPen, points);
				}
			}
        }

        public override void DrawClientPanelBackground(Graphics graphics, Rectangle bounds)
        {
            // InterpolationColors replaces the black-to-white pair given to the constructor. The
            // fill runs through three stops: 79 gray at the top, 55 at 75 percent down and 10 at
            // the bottom.
            LinearGradientBrush backBrush = new LinearGradientBrush(bounds, Color.Black, Color.White, LinearGradientMode.Vertical);
            ColorBlend colorBlend = new ColorBlend(3);
            colorBlend.Positions[0] = 0.0f; 
            colorBlend.Colors[0] = Color.FromArgb(79, 79, 79);
            colorBlend.Positions[1] = 0.75f;
            colorBlend.Colors[1] = Color.FromArgb(55, 55, 55);
            colorBlend.Positions[2] = 1.0f; 
            colorBlend.Colors[2] = Color.FromArgb(10, 10, 10);
            backBrush.InterpolationColors = colorBlend;
            graphics.FillRectangle(backBrush, bounds);
            backBrush.Dispose();
        }

        public override void DrawStatusBarSeparator(RenderingContext context, Rectangle bounds)
        {
            // Narrows the separator to a trimmed 1-pixel column. With Y=0 and Height=20,
            // Inflate(0,-1) gives Y=1 and Height=18, and the next two lines give Y=2 and
            // Height=17.
            bounds.Inflate(0, -1);
            bounds.Y++;
            bounds.Height--;
            bounds.Width = 1;
            LinearGradientBrush dark = new LinearGradientBrush(bounds, Color.Transparent, Color.Black, LinearGradientMode.Vertical);
            // Factors 0, 1, 0 keep the line transparent at both ends and fully at the end color in
            // the middle, so it fades in and out vertically.
            Blend blend = new Blend(3);
            blend.Positions[0] = 0;
            blend.Factors[0] = 0;
            blend.Positions[1] = 0.5F;
            blend.Factors[1] = 1;
            blend.Positions[2] = 1;
            blend.Factors[2] = 0;
            dark.Blend = blend;
            context.Graphics.FillRectangle(dark, bounds);
            dark.Dispose();
            // A second column one pixel to the right reuses the same blend in gray, pairing the
            // black line with a gray one.
            bounds.X++;
            LinearGradientBrush light = new LinearGradientBrush(bounds, Color.Transparent, Color.Gray, LinearGradientMode.Vertical);
            light.Blend = blend;
            context.Graphics.FillRectangle(light, bounds);
            light.Dispose();
        }
    }
}
