/*
 * Maps each numeric comparison type to its localized description from the design resources. The
 * none value gives an empty string. Any value outside the nine named cases throws
 * ArgumentOutOfRangeException with the parameter name.
 */
using System;
using Zaldaren.Enums;
using DesignResources = Zaldaren.Design.Properties.Resources;

namespace ElbeLia.Shapes.Interactions;

internal static class InteractionNumericCompareTypeInfo
{
    /// <summary>
    /// Declared as an extension method, so callers can write compareType.GetDescription(). Example:
    /// Between gives the NumericAnswerValueTypeBetween resource text.
    /// </summary>
    public static string GetDescription(this InteractionNumericCompareType interactionNumericCompareType)
    {
        return interactionNumericCompareType switch
        {
            InteractionNumericCompareType.EqualTo => DesignResources.NumericAnswerValueTypeEqualTo,
            InteractionNumericCompareType.Between => DesignResources.NumericAnswerValueTypeBetween,
            InteractionNumericCompareType.GreaterThan => DesignResources.NumericAnswerValueTypeGreaterThan,
            InteractionNumericCompareType.GreaterThanOrEqualTo => DesignResources.NumericAnswerValueTypeGreaterThanOrEqualTo,
            InteractionNumericCompareType.LessThan => DesignResources.NumericAnswerValueTypeLessThan,
            InteractionNumericCompareType.LessThanOrEqualTo => DesignResources.NumericAnswerValueTypeLessThanOrEqualTo,
            InteractionNumericCompareType.NotEqualTo => DesignResources.NumericAnswerValueTypeNotEqualTo,
            InteractionNumericCompareType.NotBetween => DesignResources.NumericAnswerValueTypeNotBetween,
            InteractionNumericCompareType.none => string.Empty,
            _ => throw new ArgumentOutOfRangeException("interactionNumericCompareType")
        };
    }
}
