/*
 * Gives a localized label for each GradientType, Default included. Any value not listed throws
 * ArgumentOutOfRangeException, so a new member needs a case here.
 */
using System;
using Zaldaren.Properties;

namespace Zaldaren.Enums;

using Resources = Zaldaren.Properties.Resources;

public static class GradientTypeInfo
{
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
