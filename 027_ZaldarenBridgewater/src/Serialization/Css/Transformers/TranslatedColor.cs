using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Bridgewater.Serialization.Css.Transformers
{
    /// <summary>
    ///     A translated color that represents a solid color or a gradient
    /// </summary>
    public sealed class TranslatedColor
    {
        /// <summary>
        ///     The degrees of rotation of the gradient
        /// </summary>
        /// <remarks>
        ///     Depending on how the colors were created in PowerPoint, this might not be null even when there's no
        ///     available <see cref="ColorStops" />. Therefore, this alone does not indicate that we have a translated gradient.
        /// </remarks>
        internal int? Rotation { get; set; }

        /// <summary>
        ///     The individual color stops of the gradient
        /// </summary>
        internal List<TranslatedColorStop> ColorStops { get; } = new List<TranslatedColorStop>();
    }

    /// <summary>
    ///     An individual gradient stop
    /// </summary>
    internal sealed class TranslatedColorStop
    {
        /// <summary>
        ///     The hex string of the color at this stop
        /// </summary>
        internal string Hex { get; set; }

        /// <summary>
        ///     The opacity of <see cref="Hex" />
        /// </summary>
        internal float Opacity { get; set; }

        /// <summary>
        ///     The color at this stop
        /// </summary>
        internal Color Color { get; set; }

        /// <summary>
        ///     The percentage along the gradient where this stop is located
        /// </summary>
        /// <remarks>Might be null if we derived the colors from the Sass color scheme a gradient resolver or a theme</remarks>
        internal float? Percentage { get; set; }
    }
}
