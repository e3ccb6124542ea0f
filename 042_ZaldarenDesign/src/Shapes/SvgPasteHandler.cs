/*
 * Pastes SVG clipboard data as a vector graphic shape. CanPaste claims the data only when SVG is
 * the first recognised image format the data object offers. Paste writes the stream to a temporary
 * .svg file, builds a vector asset from it and creates the shape on the destination slide.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.IO;
using Zaldaren.Model;

namespace Zaldaren.Design.Shapes
{
    public sealed class SvgPasteHandler : IPasteHandler
    {
        internal const string SvgDataFormat = "image/svg+xml";

        public bool CanPaste(IDataObject dataObject, ISlideBase destinationSlide)
        {
            // check the data object can handle an image
            var imageFormats = new[]
            {
                DataFormats.Bitmap, DataFormats.Tiff, DataFormats.EnhancedMetafile, DataFormats.MetafilePict, "PNG", "JFIF", "GIF", SvgDataFormat
            };

            // The search follows the data object's own format order, e.g. Bitmap listed before
            // image/svg+xml makes this return false and leaves the paste to another handler.
            var firstImageFormat = dataObject.GetFormats().FirstOrDefault(str => imageFormats.Contains(str));
            return firstImageFormat == SvgDataFormat;
        }

        public bool Paste(IDataObject dataObject, ISlideBase destinationSlide, bool pasteInPlace)
        {
            // Data that is not a MemoryStream returns false without creating any file.
            if (!(dataObject.GetData(SvgDataFormat) is MemoryStream svgStream))
                return false;

            var tempFilename = PathHelper.GetTempFileName(".svg");
            try
            {
                // CopyTo starts at the stream's current position, so only the bytes from there on
                // reach the file.
                using (var fileStream = File.OpenWrite(tempFilename))
                    svgStream.CopyTo(fileStream);

                // The origin fields are set empty, and the finally block deletes the temporary
                // file whether creation succeeds or throws.
                var asset = destinationSlide.Project.Assets.CreateVectorAsset(tempFilename, a =>
                {
                    a.OriginalFilename = string.Empty;
                    a.Source = string.Empty;
                    a.DisplayName = string.Empty;
                });
                ImageImportAnalytics.TrackImport(ImageImportSource.Clipboard, asset as VectorAsset);

                ShapeFactory.CreateShape<IVectorGraphicShape>(shape =>
                {
                    shape.Initialize(destinationSlide, asset);
                });

                return true;
            }
            finally
            {
                FileHelper.TryDelete(tempFilename);
            }
        }
    }
}
