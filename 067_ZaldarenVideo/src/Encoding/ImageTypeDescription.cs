using Zaldaren.Video.Properties;
using System;

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// Commonly used methods for handling image types.
    /// </summary>
    public static class ImageTypeDescription
    {
        #region GetDescription()
        /// <summary>
        /// Gets the name of the specified <see cref="ImageType"/>.
        /// </summary>
        /// <param name="imageType">The image type.</param>
        /// <returns>The name.</returns>
        public static string GetDescription(ImageType imageType)
        {
            // Each supported image type needs its own case here. A member added to ImageType
            // without a case makes this method throw for that member.
            switch (imageType)
            {
                case ImageType.None:
                    return Properties.Resources.None;
                case ImageType.Jpeg:
                    return Properties.Resources.Jpeg;
                case ImageType.Png:
                    return Properties.Resources.Png;
                case ImageType.Gif:
                    return Properties.Resources.Gif;
                case ImageType.Bmp:
                    return Properties.Resources.Bmp;
                default:
                    throw new ArgumentOutOfRangeException("imageType");
            }
        }
        #endregion
    }
}
