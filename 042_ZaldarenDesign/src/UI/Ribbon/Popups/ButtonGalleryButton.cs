/*
 * A gallery button without text that sizes itself to its image and draws that image centred in its
 * bounds. Inside a RibbonGallery it paints a highlight in place of the usual background;
 * elsewhere, or without an image, it falls back to the base drawing.
 */
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public sealed class ButtonGalleryButton : RibbonGalleryButton
    {
        private void InitializeComponent()
        {
            ShowText = false;
        }

        protected override System.Drawing.Size MeasureContent() => Image.Size;

        protected override void DrawBackground(RenderingContext context)
        {
            if (ParentItem is RibbonGallery)
            {
                GetHighlightInformation(out var x, out var angle);
                DrawHighlight(context, Bounds, x, angle);
                return;
            }
            base.DrawBackground(context);
        }

        protected override void DrawContent(RenderingContext context, DrawState state)
        {
            var image = base.Image;
            if(image != null)
            {
                var b = Bounds;
                // Centres the image: for bounds 40 wide and an image 32 wide the offset is (40 -
                // 32) / 2 = 4, and the rectangle is then cut to the image's own size before
                // drawing.
                b.Offset((b.Width - image.Width) / 2, (b.Height - image.Height) / 2);
                b.Width = image.Width;
                b.Height = image.Height;
                context.Renderer.DrawImage(context, b, image, state);
                return;
            }
            base.DrawContent(context, state);
        }
        public ButtonGalleryButton(ICommand command) : base(command) => InitializeComponent();
    }
}
