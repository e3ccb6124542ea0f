/*
 * Comparisons a numeric answer can use; the lowercase none is zero-valued, and descriptions come
 * from NumericAnswerValueTypeInfo.
 */
using Zaldaren.Attributes;
namespace Zaldaren.Design.Shapes;

[LocalizableDescription(typeof(NumericAnswerValueTypeInfo))]
public enum NumericAnswerValueType
{
    none,
    EqualTo,
    Between,
    GreaterThan,
    GreaterThanOrEqualTo,
    LessThan,
    LessThanOrEqualTo,
    NotEqualTo,
    NotBetween,
}
