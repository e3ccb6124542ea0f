using System;

namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    /// <summary>
    /// Localized labels for the BlendMode values.
    /// </summary>
    public static class BlendModeInfo
    {
        /// <summary>
        /// Unlisted values throw ArgumentOutOfRangeException.
        /// </summary>
        public static string GetDescription(this BlendMode blendMode)
        {
            return blendMode switch
            {
                BlendMode.Default => Resources.BlendModeDefault,
                BlendMode.Normal => Resources.BlendModeNormal,
                BlendMode.Overlay => Resources.BlendModeOverlay,
                BlendMode.Multiply => Resources.BlendModeMultiply,
                BlendMode.Darken => Resources.BlendModeDarken,
                BlendMode.ColorBurn => Resources.BlendModeColorBurn,
                BlendMode.LinearBurn => Resources.BlendModeLinearBurn,
                BlendMode.Lighten => Resources.BlendModeLighten,
                BlendMode.Screen => Resources.BlendModeScreen,
                BlendMode.ColorDodge => Resources.BlendModeColorDodge,
                BlendMode.LinearDodge => Resources.BlendModeLinearDodge,
                BlendMode.SoftLight => Resources.BlendModeSoftLight,
                BlendMode.HardLight => Resources.BlendModeHardLight,
                BlendMode.VividLight => Resources.BlendModeVividLight,
                BlendMode.LinearLight => Resources.BlendModeLinearLight,
                BlendMode.PinLight => Resources.BlendModePinLight,
                BlendMode.HardMix => Resources.BlendModeHardMix,
                BlendMode.Difference => Resources.BlendModeDifference,
                BlendMode.Exclusion => Resources.BlendModeExclusion,
                BlendMode.Subtract => Resources.BlendModeSubtract,
                BlendMode.DarkerColor => Resources.BlendModeDarkerColor,
                BlendMode.Add => Resources.BlendModeAdd,
                BlendMode.LighterColor => Resources.BlendModeLighterColor,
                _ => throw new ArgumentOutOfRangeException(nameof(blendMode))
            };
        }
    }
}
