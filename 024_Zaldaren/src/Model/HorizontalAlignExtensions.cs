using System;
using Zaldaren.Enums;

namespace Zaldaren.Model
{
    /// <summary>
    /// Provides a method for converting a horizontal alignment to a text alignment.
    /// </summary>
    public static class HorizontalAlignExtensions
    {
        /// <summary>
        /// Converts the horizontal alignment to a text alignment.
        /// </summary>
        /// <returns>An instance of the <see cref="TextAlign"/>.</returns>
        /// <param name="align">The alignment.</param>
        public static TextAlign ToTextAlign(this HorizontalAlign align)
        {
            switch (align)
            {
                case HorizontalAlign.Center:
                    return TextAlign.Center;
                case HorizontalAlign.Justify:
                    return TextAlign.Justify;
                case HorizontalAlign.Left:
                    return TextAlign.Left;
                case HorizontalAlign.Right:
                    return TextAlign.Right;
                default:
                    // Any value outside the four named members, including an undefined cast,
                    // throws. A new HorizontalAlign member needs its own case here.
                    throw new NotImplementedException();

            }
        }
    }
}
