using System.Drawing;

namespace ElbeLia.Import.Common.Characters
{
    /// <summary>
    /// Class responsible for creating an image from a given imported character.
    /// </summary>
    internal sealed class ImageFactory : IImageFactory
    {
        public Image Create(IImportSource importSource)
        {
            // ImageFilePath wins whenever it is non-blank; otherwise FormattedImageFilePath is
            // loaded. Image.FromFile keeps the file locked until the returned Image is disposed,
            // so the caller owns it.
            return !string.IsNullOrWhiteSpace(importSource.ImageFilePath)
                ? Image.FromFile(importSource.ImageFilePath)
                : Image.FromFile(importSource.FormattedImageFilePath);
        }
    }
}
