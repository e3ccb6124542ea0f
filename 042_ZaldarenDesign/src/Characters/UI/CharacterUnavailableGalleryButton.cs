/*
 * Gallery button that only displays a picture. It never matches any configuration, and its Select
 * and Deselect do nothing. The constructor resizes the container's image and centres it on a
 * transparent 80-pixel square canvas, which becomes the button image.
 */
using System.Drawing;

namespace Zaldaren.Design.Characters.UI;
using ContentLibrary.ViewModel;
using Zaldaren.Drawing;
using ThreeSixty.Model;
using Windows.Forms.Ribbon;

internal sealed class CharacterUnavailableGalleryButton : RibbonGalleryButton, ICharacterGalleryButton
{
    private const int ButtonSizePixels = 80;

    public CharacterUnavailableGalleryButton(string text, IImageContainer imageContainer) : base(text)
    {
        // The constructor disposes the container it receives, so callers must not use it
        // afterwards.
        using (imageContainer)
        using (var bitmap = imageContainer.Image.Resize(ButtonSizePixels, System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic))
        {
            var canvas = new Bitmap(ButtonSizePixels, ButtonSizePixels, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (var graphics = Graphics.FromImage(canvas))
            {
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                // The offsets centre the resized bitmap. For example, an 80 by 60 result is drawn
                // at (0, 10), which leaves transparent bands above and below.
                graphics.DrawImage(bitmap,
                    new Rectangle((canvas.Width - bitmap.Width) / 2, (canvas.Height - bitmap.Height) / 2, bitmap.Width,
                        bitmap.Height), new Rectangle(Point.Empty, bitmap.Size), GraphicsUnit.Pixel);
            }

            Image = canvas;
        }
    }

    protected override Size MeasureContent() => new(ButtonSizePixels, ButtonSizePixels);

    public bool Matches(ICharacterConfiguration other) => false;

    public void Select()
    {
    }

    public void Deselect()
    {
    }
}
