/*
 * Draws one marker icon choice as a 28 pixel circle painted with a shape appearance, with the
 * pictogram drawn over it in a foreground color. When ChangeType is set, the appearance comes from
 * the formatter's marker appearance. Otherwise it is the project's default MarkerIcon appearance.
 * With no current project, or when neither is found, a new appearance with the flat custom button
 * quick style is used. Text is hidden, and the tooltip shows the pictogram's localized
 * description.
 */
using Zaldaren;
using Zaldaren.Attributes;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElbeLia.Ribbon.Popups
{
    public sealed class MarkerGalleryButton : RibbonGalleryButton
    {
        public Pictogram Pictogram { get; private set; }

        public bool ChangeType { get; private set; }

        public IShape Parent { get; private set; }

        public MarkerGalleryButton(Pictogram pictoGram, Image image, bool changeType, IShape parent)
        {            
            InitializeComponent();
            Pictogram = pictoGram;
            Image = image;
            ChangeType = changeType;
            Parent = parent;
            // pictoGram is dereferenced here, so a null pictogram fails during construction.
            ToolTip = new SuperToolTip(pictoGram.GetLocalizedDescription());
        }

        private void InitializeComponent()
        {
            ShowText = false;
        }

        protected override Size MeasureCore(RenderingContext context)
        {
            // The core size is 38 by 38 less the padding, while the content size stays 38 by 38;
            // with a padding of 2 on every side, the core size is 34 by 34.
            return new Size(38 - Padding.Horizontal, 38 - Padding.Vertical);
        }

        protected override Size MeasureContent()
        {
            return new Size(38, 38);
        }

        protected override void DrawBackground(RenderingContext context)
        {
            // Inside a RibbonGallery the background is the highlight drawn with the angle and
            // percentage from GetHighlightInformation; anywhere else the base background is drawn.
            if (ParentItem is RibbonGallery)
            {
                GetHighlightInformation(out double itemHighlightAngle, out double itemHighlightPercentage);
                DrawHighlight(context, Bounds, itemHighlightAngle, itemHighlightPercentage);
            }
            else
            {
                base.DrawBackground(context);
            }
        }

        private static IAppearance GetShapeAppearance(bool selected)
        {
            if(ProjectProvider.Current != null)
            {
                var project = ProjectProvider.Current;

                // Only a selected, change-type button tries the formatter's marker appearance
                // first; if that is null it falls through to the project default.
                if(selected)
                {
                    var appearance = exFormatterContext.MarkerAppearance;
                    if (appearance != null)
                        return appearance;
                }

                var defaultAppearance = project.GetDefaultShapeAppearance("MarkerIcon");
                if (defaultAppearance != null)
                    return defaultAppearance;
            }

            var shapeStyle = AppearanceCreator.Create();
            var quickStyles = QuickStyles.Load();
            shapeStyle.QuickStyle = quickStyles[QuickStyles.ButtonFlatCustom1];
            return shapeStyle;
        }

        protected override void DrawContent(RenderingContext context, DrawState state)
        {
            Image image = Image;
            RectangleF bounds = Bounds;

            // Centers a 28 by 28 square in the bounds; for 38 by 38 bounds the offset is 5 on each
            // axis.
            bounds.Offset((bounds.Width - 28)/2, (bounds.Height - 28)/2);
            
            bounds.Width = 28;
            bounds.Height = 28;
            // Dark gray is the pictogram color unless a current slide exists, in which case the
            // appearance's fore color under the drawing theme replaces it.
            Color color = Color.FromArgb(75, 75, 75);

            using (GraphicsPath shape = new GraphicsPath())
            {
                shape.AddEllipse(bounds);
                var shapeStyle = GetShapeAppearance(ChangeType);
                DrawingTheme drawingTheme = ProjectProvider.DrawingTheme;
                shapeStyle.Paint(new Zaldaren.Drawing.Imaging.PaintLayerEventArgs(drawingTheme), context.Graphics, bounds, shape, 0f, AppearanceDrawState.All);
                if(ProjectProvider.CurrentSlideBase != null)
                    color = shapeStyle.GetForeColorValue(drawingTheme);
            }

            // The square shrinks by 2 per side and, with an image, by 4 more, so the pictogram
            // fits in 16 by 16 inside the 28 pixel circle.
            bounds.Inflate(-2, -2);

            if (image != null)
            {
                bounds.Inflate(-4, -4);
                Pictograms.DrawPictogram(context.Graphics, bounds, Pictogram, color, image);
                return;
            }

            // Without an image, the base button drawing is used.
            base.DrawContent(context, state);
        }
    }
}
