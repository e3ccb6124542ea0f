using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Svg;

namespace Zaldaren.Drawing.Vectors
{
    /// <summary>
    /// Rasterizes SVG documents. The image keeps the document's aspect ratio; its larger side is
    /// raised to the minimum and lowered to the maximum dimension when those are given (0 leaves
    /// the side as it is). A parent colour is what <c>currentColor</c> paints with.
    /// </summary>
    public static class SvgRenderer
    {
        public static (IImageContainer image, Size nativeResolution, string svgRootIdentifier) RenderSvg(
            string fileName, double minImageDimensions = 0, double maxImageDimensions = 0, Color? parentColor = null)
        {
            using (var stream = File.OpenRead(fileName))
            {
                return RenderSvg(stream, minImageDimensions, maxImageDimensions, parentColor);
            }
        }

        public static (IImageContainer image, Size nativeResolution, string svgRootIdentifier) RenderSvg(
            Stream svgStream, double minImageDimensions = 0, double maxImageDimensions = 0, Color? parentColor = null)
        {
            var document = SvgDocument.Open<SvgDocument>(svgStream);
            if (parentColor.HasValue)
            {
                document.Color = new SvgColourServer(parentColor.Value);
            }

            var dimensions = document.GetDimensions();
            var nativeResolution = new Size((int)Math.Ceiling(dimensions.Width), (int)Math.Ceiling(dimensions.Height));
            var largerSide = Math.Max(dimensions.Width, dimensions.Height);
            var scale = 1d;
            if (minImageDimensions > 0 && largerSide < minImageDimensions)
            {
                scale = minImageDimensions / largerSide;
            }

            if (maxImageDimensions > 0 && largerSide * scale > maxImageDimensions)
            {
                scale = maxImageDimensions / largerSide;
            }

            var width = Math.Max(1, (int)Math.Ceiling(dimensions.Width * scale));
            var height = Math.Max(1, (int)Math.Ceiling(dimensions.Height * scale));
            var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            try
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.Transparent);
                    graphics.ScaleTransform((float)scale, (float)scale);
                    document.Draw(graphics);
                }

                return (new ImageContainer(bitmap), nativeResolution, document.ID);
            }
            catch
            {
                bitmap.Dispose();
                throw;
            }
        }
    }
}
