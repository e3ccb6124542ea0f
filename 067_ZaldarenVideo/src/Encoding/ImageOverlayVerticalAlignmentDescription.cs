using Zaldaren.Video.Properties;
using System;

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// Commonly used methods for handling image overlay vertical alignment.
    /// </summary>
    public static class ImageOverlayVerticalAlignmentDescription
    {
        #region GetDescription()
        /// <summary>
        /// Gets the name of the specified <see cref="ImageOverlayVerticalAlignment"/>.
        /// </summary>
        /// <param name="encodingTypeAlignment">The image overlay vertical alignment.</param>
        /// <returns>The name.</returns>
        public static string GetDescription(ImageOverlayVerticalAlignment encodingTypeAlignment)
        {
            // Only None, Top, Center and Bottom have text. Any other value, such as an integer
            // cast to this enum, throws.
            switch (encodingTypeAlignment)
            {
                case ImageOverlayVerticalAlignment.None:
                    return Properties.Resources.None;
                case ImageOverlayVerticalAlignment.Top:
                    return Properties.Resources.Top;
                case ImageOverlayVerticalAlignment.Center:
                    return Properties.Resources.Center;
                case ImageOverlayVerticalAlignment.Bottom:
                    return Properties.Resources.Bottom;
                default:
                    // This literal matches the parameter name encodingTypeAlignment and must be
                    // renamed along with it.
                    throw new ArgumentOutOfRangeException("encodingTypeAlignment");
            }
        }
        #endregion
    }
}
