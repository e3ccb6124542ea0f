using Zaldaren.Video.Properties;
using System;

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// Commonly used methods for handling image overlay horizontal alignment.
    /// </summary>
    public static class ImageOverlayHorizontalAlignmentDescription
    {
        #region GetDescription()
        /// <summary>
        /// Gets the name of the specified <see cref="ImageOverlayHorizontalAlignment"/>.
        /// </summary>
        /// <param name="imageOverlayHorizontalAlignment">The image overlay horizontal alignment.</param>
        /// <returns>The name.</returns>
        public static string GetDescription(ImageOverlayHorizontalAlignment imageOverlayHorizontalAlignment)
        {
            // Only the four named members have text. Any other value, such as an integer cast to
            // this enum, throws instead of returning a fallback name.
            switch (imageOverlayHorizontalAlignment)
            {
                case ImageOverlayHorizontalAlignment.None:
                    return Properties.Resources.None;
                case ImageOverlayHorizontalAlignment.Left:
                    return Properties.Resources.Left;
                case ImageOverlayHorizontalAlignment.Center:
                    return Properties.Resources.Center;
                case ImageOverlayHorizontalAlignment.Right:
                    return Properties.Resources.Right;
                default:
                    // The parameter name is passed as a string literal, so it must be kept in step
                    // if the parameter is renamed.
                    throw new ArgumentOutOfRangeException("imageOverlayHorizontalAlignment");
            }
        }
        #endregion
    }
}
