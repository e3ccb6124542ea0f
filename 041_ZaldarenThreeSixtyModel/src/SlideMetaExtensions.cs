using System;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Adds extension methods to the <see cref="ISlideMeta"/> interface to make it easier to work with slide metadata.
    /// </summary>
    public static class SlideMetaExtensions
    {
        /// <summary>
        /// Gets the import slide id to use when importing the specified <see cref="ISlideMeta"/> instance using the specified <see cref="TemplateAspectRatio"/>.
        /// </summary>
        /// <param name="slideMeta">The <see cref="ISlideMeta"/> to get the import id for.</param>
        /// <param name="aspectRatio">The aspect ratio that provides the import id to use.</param>
        /// <returns>The slide id to import for the given aspect ratio.</returns>
        /// <exception cref="ArgumentOutOfRangeException">The aspect ratio is not supported.</exception>
        public static string GetImportSlideId(this ISlideMeta slideMeta, TemplateAspectRatio aspectRatio) =>
            aspectRatio switch
            {
                TemplateAspectRatio.FourThree => slideMeta.FourThreeId,
                TemplateAspectRatio.SixteenNine => slideMeta.SixteenNineId,
                _ => throw new ArgumentOutOfRangeException()
            };
    }
}
