/*
 * Works out the size an image is given when written out: a Bitmap keeps its own size, and any
 * other image is shrunk by DrawingHelper.ShrinkImageToFit to fit a maximum, which defaults to 2047
 * by 2047.
 */
using System.Drawing;

namespace Zaldaren.Drawing.Imaging;

public static class Image2Swf
{
    public static Size GetSwfSize(Image img) =>
        GetSwfSize(img, new Size(2047, 2047));

    public static Size GetSwfSize(Image img, Size maxSize)
    {
        if (img is Bitmap)
        {
            return img.Size;
        }

        var imageSize = img.Size;
        var swfMaximum = new Rectangle(0, 0, maxSize.Width, maxSize.Height);

        var source = new Rectangle(0, 0, imageSize.Width, imageSize.Height);
        source = DrawingHelper.ShrinkImageToFit(swfMaximum, source, img);

        return source.Size;
    }
}
