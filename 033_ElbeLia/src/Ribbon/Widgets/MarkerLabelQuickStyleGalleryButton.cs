/*
 * Quick-style gallery button for marker labels. Choosing it writes its style to
 * exFormatterContext.MarkerLabelQuickStyle inside one undo group, so the change undoes as a single
 * step. The preview paints a white background and then a rounded callout box with a pointer below
 * its bottom edge. The box is filled with the style's full appearance, and "Abc" is drawn centred
 * in the style's text colour using the theme's major font.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Theme;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Ribbon.Widgets
{
    public sealed class MarkerLabelQuickStyleGalleryButton : QuickStyleGalleryButton
    {
 
        protected override void PerformQuickStyleSelection()
        {
            // The undo group is named from Resources.LabelStyle, and the using block closes it
            // right after the assignment.
            using (ProgramState.UndoManager.BeginUndoGrouping(Properties.Resources.LabelStyle))
            {
                exFormatterContext.MarkerLabelQuickStyle = this.QuickStyle;
            }
        }

        protected override string GetShapeAppearanceKeyName => "MarkerLabel";

        protected override void OnDrawQuickStyle(Graphics g, Rectangle bounds)
        {
            // fill white background to remove transparency issues
            g.FillRectangle(Brushes.White, bounds);

            // draw marker
            g.SmoothingMode = SmoothingMode.AntiAlias;

            const int borderWidth = (4);
            const int borderTotalWidth = borderWidth * 2;
            const int borderTotalHeight = borderWidth * 2;
            
            const int markerWidth = borderWidth * 9 + 2; // 38
            const int markerHeight = borderWidth * 7 + 2; // 30

            // The box is centred by its width; for example, in a 64 px wide area its left edge is
            // bounds.Left + (64 - 38) / 2 = bounds.Left + 13.
            var markerBounds = new Rectangle(
                bounds.Left + (bounds.Width - markerWidth) / 2,
                bounds.Top + (bounds.Height - markerWidth) / 2,
                markerWidth, markerHeight);

            var left = markerBounds.Left;
            // Corner arcs use 8 x 8 boxes, so right and bottom are where the last arc box starts.
            // For the 38 x 30 marker, right = left + 29 and bottom = top + 21.
            var right = left + (markerBounds.Width - (borderTotalWidth + 1));
            var top = markerBounds.Top;
            var bottom = top + (markerBounds.Height - (borderTotalHeight + 1));

            // Tip of the pointer, 8 px below the bottom centre of the box; with a width of 38 it
            // sits at left + 19.
            var markerLineStart = new PointF(left + markerBounds.Width / 2, markerBounds.Bottom + 8);

            using (var path = new GraphicsPath())
            {
                path.AddArc(right, top, borderTotalWidth, borderTotalHeight, 270, 90);               // Top right corner...
                path.AddArc(right, bottom, borderTotalWidth, borderTotalHeight, 360, 90);            // Bottom right corner...
                // Pointer triangle running from 4 px right of the bottom centre down to the tip
                // and back to 4 px left. Segments join in the order they are added, so it sits
                // between the bottom-right and bottom-left arcs.
                path.AddLines(new []
                {
                    new PointF(markerBounds.Right - markerBounds.Width/2 + 4, markerBounds.Bottom), 
                    markerLineStart, 
                    new PointF(markerBounds.Left + markerBounds.Width/2 - 4, markerBounds.Bottom)
                });
                path.AddArc(left, bottom, borderTotalWidth, borderTotalHeight, 90, 90);                 // Bottom left corner...                
                path.AddArc(left, top, borderTotalWidth, borderTotalHeight, 180, 90);                // Top left corner...
                // Closing the figure adds the straight top edge from the top-left arc back to the
                // first arc.
                path.CloseAllFigures();

                DrawingTheme theme = ProjectProvider.DrawingTheme;
                // The whole appearance is painted.
                this.QuickStyle.Paint(new PaintLayerEventArgs(theme), g, markerBounds, path, 0, AppearanceDrawState.All, null);

                using (var format = new StringFormat(StringFormatFlags.NoWrap))
                {
                    format.HotkeyPrefix = HotkeyPrefix.None;
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;

                    // The size is fixed at 8.25 whatever the style, and the font is disposed once
                    // the caption is drawn.
                    using (var font = Fonts.CreateDefaultFont(ProjectProvider.CurrentThemeFonts.MajorFontName, 8.25f, FontStyle.Regular))
                    {
                        var textColor = this.QuickStyle.GetForeColorValue(theme);
                        font.DrawString(g, "Abc", textColor, markerBounds, format);
                    }
                }
            }
        }

        public MarkerLabelQuickStyleGalleryButton(IQuickStylesGallery popup, IQuickStyle quickStyle) : base(popup, quickStyle)
        {

        }
    }
}
