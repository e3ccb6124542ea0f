using System;

namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    /// <summary>
    /// Localized labels for the GradientType values.
    /// </summary>
    public static class GradientTypeInfo
    {
        /// <summary>
        /// Unlisted values throw ArgumentOutOfRangeException.
        /// </summary>
        public static string GetDescription(this GradientType gradientType)
        {
            return gradientType switch
            {
                GradientType.Default => Resources.GradientTypeDefault,
                GradientType.Linear => Resources.GradientTypeLinear,
                GradientType.Radial => Resources.GradientTypeRadial,
                GradientType.Rectangular => Resources.GradientTypeRectangular,
                GradientType.Path => Resources.GradientTypePath,
                _ => throw new ArgumentOutOfRangeException(nameof(gradientType))
            };
        }
    }
}
