/*
 * Attaches an optional dash pattern to DashType enum fields and reads it back by reflection. Also
 * maps each DashType value to a localized name.
 */
using System;
using System.ComponentModel;
using Zaldaren.Properties;

namespace Zaldaren.Enums;

using Resources = Zaldaren.Properties.Resources;

[AttributeUsage(AttributeTargets.Field)]
public sealed class DashTypeAttribute : DescriptionAttribute
{
    public DashTypeAttribute(string desc)
        : this(desc, null)
    {
    }

    /// <summary>
    /// Pattern keeps the array it is given. The one-argument constructor passes null, so a field
    /// marked with only a description has no pattern.
    /// </summary>
    public DashTypeAttribute(string desc, params float[]? pattern)
    {
        Pattern = pattern;
    }

    public float[]? Pattern { get; }

    public static float[]? GetDashTypePattern(DashType dashType)
    {
        // Looks up the enum field whose name matches the value, counting only attributes declared
        // on that field (inherit is false). AllowMultiple keeps its default of false, so there is
        // at most one.
        DashTypeAttribute[] attribute = (DashTypeAttribute[])dashType.GetType().GetField(dashType.ToString()).GetCustomAttributes(typeof(DashTypeAttribute), false);
        return attribute.Length == 0 ? null : attribute[0].Pattern;
    }

    public static string GetDashTypeDescription(DashType dashType)
    {
        // Any value not listed yields an empty string instead of throwing.
        return dashType switch
        {
            DashType.Custom => Resources.DashTypeCustom,
            DashType.Solid => Resources.DashTypeSolid,
            DashType.RoundDot => Resources.DashTypeRoundDot,
            DashType.SquareDot => Resources.DashTypeSquareDot,
            DashType.Dash => Resources.DashTypeDash,
            DashType.DashDot => Resources.DashTypeDoshDot,
            DashType.LongDash => Resources.DashTypeLongDash,
            DashType.LongDashDot => Resources.DashTypeLongDashDot,
            DashType.LongDashDotDot => Resources.DashTypeLongDashDotDot,
            _ => string.Empty
        };
    }
}
