/*
 * Extension methods on LinearDirections that give each supported direction a localized description
 * and an angle in degrees. GetDescription sends the four Diagonal45, 135, 225 and 315 members
 * through one shared resource format string, filling its placeholder with the number from
 * GetAngle. The other four members get their own fixed resource strings. Both methods throw
 * ArgumentOutOfRangeException for any value not listed, so a direction added to the enum needs a
 * case in both switches.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Toolbox
{
    using Resources = Zaldaren.Design.Properties.Resources;

    using System;

    internal static class LinearDirectionsInfo
    {
        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <param name="linearDirections">The linear directions.</param>
        /// <exception cref="ArgumentOutOfRangeException">linearDirections</exception>
        public static string GetDescription(this LinearDirections linearDirections)
        {
            switch (linearDirections)
            {
                case LinearDirections.Diagonal45:
                    // For example, Diagonal135 makes GetAngle return 135, and that number is the
                    // only format argument passed to LinearDiagonalX.
                    return String.Format(Resources.LinearDiagonalX, GetAngle(linearDirections));
                case LinearDirections.Diagonal135:
                    return String.Format(Resources.LinearDiagonalX, GetAngle(linearDirections));
                case LinearDirections.Diagonal315:
                    return String.Format(Resources.LinearDiagonalX, GetAngle(linearDirections));
                case LinearDirections.Diagonal225:
                    return String.Format(Resources.LinearDiagonalX, GetAngle(linearDirections));
                // These four cases return a resource string as is, with no angle formatted in.
                case LinearDirections.Down90:
                    return Resources.LinearDown90;
                case LinearDirections.Diagonal0:
                    return Resources.LinearRightZero;
                case LinearDirections.Diagonal180:
                    return Resources.LinearLeft180;
                case LinearDirections.Diagonal270:
                    return Resources.LinearUp270;
                default:
                    // Reached by any value without a case, such as an integer cast to the enum.
                    throw new ArgumentOutOfRangeException(nameof(linearDirections));
            }
        }

        /// <summary>
        /// Gets the angle.
        /// </summary>
        /// <param name="linearDirections">The linear directions.</param>
        /// <exception cref="ArgumentOutOfRangeException">linearDirections</exception>
        internal static int GetAngle(this LinearDirections linearDirections)
        {
            // Every listed member maps to a whole multiple of 45 degrees from 0 to 315. Down90
            // gives 90 and Diagonal270 gives 270.
            switch (linearDirections)
            {
                case LinearDirections.Diagonal45:
                    return 45;
                case LinearDirections.Down90:
                    return 90;
                case LinearDirections.Diagonal135:
                    return 135;
                case LinearDirections.Diagonal0:
                    return 0;
                case LinearDirections.Diagonal180:
                    return 180;
                case LinearDirections.Diagonal315:
                    return 315;
                case LinearDirections.Diagonal270:
                    return 270;
                case LinearDirections.Diagonal225:
                    return 225;
                default:
                    // Unlisted values throw here too, so GetDescription also fails for them even
                    // before its own default.
                    throw new ArgumentOutOfRangeException(nameof(linearDirections));
            }
        }
    }
}
