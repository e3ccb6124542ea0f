/*
 * Holds conversion settings with defaults (minimum version 9, empty size, alpha on, JPEG quality
 * 75). A static probe reports an image's size and, for GIFs only, animation, loop count and a
 * transparency flag.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen
{
    public sealed class ImageConverter
    {
        private const byte DefaultMinimumFlashVersion = 9;
        public byte MinimumFlashVersion { get; set; }
        public Size SwfSize { get; set; } = System.Drawing.Size.Empty;
        public bool UseAlpha { get; set; } = true;
        public int JpegQuality { get; set; } = 75;
        public ImageConverter()
        {
            MinimumFlashVersion = DefaultMinimumFlashVersion;
        }
        public static ImageInfo GetImageInfo(Image image)
        {
            var imageInfo = new ImageInfo { Height = image.Height, Width = image.Width };
            // Only GIF images get the animation and transparency checks; other formats report
            // width and height alone.
            if (image.RawFormat.Equals(ImageFormat.Gif))
            {
                #pragma warning disable CA1416
                if (ImageAnimator.CanAnimate(image))
                {
                    imageInfo.IsAnimated = true;
                    // Property 20737 is read only when the image lists it, as a 16-bit integer
                    // from the first two bytes of its value in machine byte order.
                    if (Array.IndexOf(image.PropertyIdList, 20737) >= 0)
                        imageInfo.LoopCount = BitConverter.ToInt16(image.GetPropertyItem(20737).Value, 0);
                }

                PropertyItem[] properties = image.PropertyItems;
                if (properties.Length > 0)
                {
                    foreach (PropertyItem p in properties)
                    {
                        // The presence of property 20740 alone sets Transparent; its value is not
                        // read.
                        if (p.Id == 20740)
                        {
                            imageInfo.Transparent = true;
                            break;
                        }
                    }
                }
            }
            return imageInfo;
        }
    }
}
