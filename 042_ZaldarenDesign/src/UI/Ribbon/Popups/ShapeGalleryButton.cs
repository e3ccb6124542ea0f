/*
 * Icon-only gallery button that carries a ShapeButtonAction fixed at construction. It keeps a
 * constant 20 by 20 outer cell, paints its highlight only inside a gallery and centres its image
 * at natural size.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class             ShapeGalleryButton : RibbonGalleryButton
{
    private readonly ShapeButtonAction _action;

        private void InitializeComponent()
        {
            ShowText = false;
        }

        public ShapeButtonAction Action
        {
            get { return _action; }
        }

        #region Protected Methods

        protected override System.Drawing.Size MeasureCore(Zaldaren.Ribbon.Rendering.RenderingContext context)
        {
            // Subtracting the padding keeps the outer cell at 20 by 20 whatever padding is set;
            // with 2 on every side the core is 16 by 16, matching MeasureContent.
            return new System.Drawing.Size(20 - base.Padding.Horizontal, 20 - base.Padding.Vertical);
        }

        protected override System.Drawing.Size MeasureContent()
        {
            return new System.Drawing.Size(16, 16);
        }

        protected override void DrawBackground(Zaldaren.Ribbon.Rendering.RenderingContext context)
        {
            //Only paint over a popup gallery; not in a Panel
            if (base.ParentItem is RibbonGallery)
            {
                double opacity, reflectionSize;
                GetHighlightInformation(out opacity, out reflectionSize);
                // Highlight strength comes from GetHighlightInformation rather than the base
                // background.
                DrawHighlight(context, base.Bounds, opacity, reflectionSize);
            }
            else
            {
                base.DrawBackground(context);
            }
        }

        protected override void DrawContent(Zaldaren.Ribbon.Rendering.RenderingContext context, Zaldaren.Ribbon.Rendering.DrawState state)
        {
            var image = Image;

            if (image != null)
            {
                var rc = Bounds;
                // Centres the image: bounds 20 wide with a 16-wide image shift it by 2, and
                // integer division drops the half pixel when the difference is odd. Without an
                // image the base draws the content.
                rc.Offset((rc.Width - image.Width) / 2,
                            (rc.Height - image.Height) / 2);
                rc.Width = image.Width;
                rc.Height = image.Height;
                context.Renderer.DrawImage(context, rc, image, state);
                return;
            }

            base.DrawContent(context, state);
        }

        #endregion Protected Methods

        public ShapeGalleryButton(ICommand command, ShapeButtonAction action)
            : base(command)
        {
            _action = action;
            InitializeComponent();
        }
}
