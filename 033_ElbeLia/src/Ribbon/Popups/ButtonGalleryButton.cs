/*
 * A gallery button that shows only its image, centered in its bounds, with the text hidden.
 * Measuring and drawing both use the image size when there is an image and fall back to the base
 * button when there is none. Inside a RibbonGallery the background is a highlight drawn over the
 * full bounds instead of the base background.
 */
using System.Drawing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
   public class ButtonGalleryButton : RibbonGalleryButton
   {
      private void InitializeComponent()
      {
         ShowText = false;
      }

      public ButtonGalleryButton(ICommand command)
         : base(command)
      {
         InitializeComponent();
      }

      protected override Size MeasureContent()
      {
         var image = Image;
         // With no image the base measurement is used, matching the drawing.
         return image != null ? image.Size : base.MeasureContent();
      }

      protected override void DrawBackground(RenderingContext context)
      {
         // Only a direct RibbonGallery parent gets the highlight; any other parent keeps the base
         // background.
         if (ParentItem is RibbonGallery)
         {
            GetHighlightInformation(out var hueAdjust, out var intensityAdjust);
            DrawHighlight(context, Bounds, hueAdjust, intensityAdjust);
         }
         else
         {
            base.DrawBackground(context);
         }
      }

      protected override void DrawContent(RenderingContext context, DrawState state)
      {
         var image = Image;
         if (image != null)
         {
            context.Renderer.DrawImage(context, GetContentRectangle(image), image, state);
         }
         else
         {
            base.DrawContent(context, state);
         }
      }

      protected virtual Rectangle GetContentRectangle(Image image)
      {
         var bounds = Bounds;
         // Centers the image: for 48x40 bounds and a 32x32 image the offset is (8, 4). Integer
         // division drops an odd half pixel, and an image larger than the bounds gives a negative
         // offset.
         bounds.Offset((bounds.Width - image.Width) / 2, (bounds.Height - image.Height) / 2);
         bounds.Width = image.Width;
         bounds.Height = image.Height;
         return bounds;
      }
   }
}
