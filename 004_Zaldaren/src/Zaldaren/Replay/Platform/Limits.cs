using System.Drawing;

using Zaldaren.Drawing;

namespace Zaldaren.Replay.Platform
{
    /// <summary>
    /// Centralized constant values, for cross compatibility and artifact prevention.
    /// </summary>
    internal static class Limits
    {
        #region Fields
        /// <summary>
        /// Slowest allowed frame rate.
        /// </summary>
        public static readonly RationalTime MaxFrameDuration = RationalTime.FromSeconds((Rational)1 / (Rational)10);

        /// <summary>
        /// Fastest allowed frame rate.
        /// </summary>
        public static readonly RationalTime MinFrameDuration = RationalTime.FromSeconds((Rational)1 / (Rational)120);

        /// <summary>
        /// Frame rate to convert frame counts to <see cref="RationalTime" />.
        /// </summary>
        public static readonly RationalTime FrameDurationDefault = RationalTime.FromSeconds((Rational)1 / (Rational)30);

        /// <summary>
        /// Narrowest allowed aspect ratio.
        /// </summary>
        public static readonly AspectRatio AspectRatioMin = AspectRatio.Standard;

        /// <summary>
        /// Widest allowed aspect ratio.
        /// </summary>
        public static readonly AspectRatio AspectRatioMax = AspectRatio.Widescreen;

        /// <summary>
        /// Minimum allowable effective surface dimensions.
        /// </summary>
        public static readonly SizeF MinNativeSize = new SizeF(320, 240);

        /// <summary>
        /// Maximum allowable surface dimensions.
        /// </summary>
        public static readonly SizeF MaxSecondaryNativeSize = new SizeF(1920, 1080);

        /// <summary>
        /// Unlike the other limits this field is neither readonly nor const, so any code can change
        /// it at runtime.
        /// </summary>
        public static double MaxAutoAudioScale = 10;


        #endregion Fields
    }
}
