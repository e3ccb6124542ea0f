using System;

namespace Zaldaren.Design.Shapes;

/// <summary>
/// Labels the numeric answer comparisons for the designer; an unlisted value throws.
/// </summary>
internal static class NumericAnswerValueTypeInfo
{
    public static string GetDescription(this NumericAnswerValueType valueType)
    {
        return valueType switch
        {
            NumericAnswerValueType.none => Zaldaren.Resources.Properties.Resources.None,
            NumericAnswerValueType.EqualTo => Properties.Resources.NumericAnswerValueTypeEqualTo,
            NumericAnswerValueType.Between => Properties.Resources.NumericAnswerValueTypeBetween,
            NumericAnswerValueType.GreaterThan => Properties.Resources.NumericAnswerValueTypeGreaterThan,
            NumericAnswerValueType.GreaterThanOrEqualTo => Properties.Resources.NumericAnswerValueTypeGreaterThanOrEqualTo,
            NumericAnswerValueType.LessThan => Properties.Resources.NumericAnswerValueTypeLessThan,
            NumericAnswerValueType.LessThanOrEqualTo => Properties.Resources.NumericAnswerValueTypeLessThanOrEqualTo,
            NumericAnswerValueType.NotEqualTo => Properties.Resources.NumericAnswerValueTypeNotEqualTo,
            NumericAnswerValueType.NotBetween => Properties.Resources.NumericAnswerValueTypeNotBetween,
            _ => throw new ArgumentOutOfRangeException(nameof(valueType))
        };
    }
}
