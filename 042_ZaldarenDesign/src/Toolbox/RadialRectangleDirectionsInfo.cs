/*
 * Extension method that turns each of the five listed RadialRectangleDirections members into its
 * localized description from the project resources. Any other value throws
 * ArgumentOutOfRangeException instead of falling back to a default text.
 */
namespace Zaldaren.Design.Toolbox
{
    using System;

    internal static class RadialRectangleDirectionsInfo
    {
        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <param name="radialRectangleDirections">The radial rectangle directions.</param>
        /// <exception cref="ArgumentOutOfRangeException">radialRectangleDirections</exception>
        public static string GetDescription(this RadialRectangleDirections radialRectangleDirections)
        {
            // Each case returns its resource string directly, with no formatting or arguments.
            switch (radialRectangleDirections)
            {
                case RadialRectangleDirections.BottomRight:
                    return Properties.Resources.RadialRectangleDirectionsBottomRight;
                case RadialRectangleDirections.BottomLeft:
                    return Properties.Resources.RadialRectangleDirectionsBottomLeft;
                case RadialRectangleDirections.Center:
                    return Properties.Resources.RadialRectangleDirectionsCenter;
                case RadialRectangleDirections.TopRight:
                    return Properties.Resources.RadialRectangleDirectionsTopRight;
                case RadialRectangleDirections.TopLeft:
                    return Properties.Resources.RadialRectangleDirectionsTopLeft;
                default:
                    // A member added to the enum must get a case here, or asking for its
                    // description throws.
                    throw new ArgumentOutOfRangeException(nameof(radialRectangleDirections));
            }
        }
    }
}
