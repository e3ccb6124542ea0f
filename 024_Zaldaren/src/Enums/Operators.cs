using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums;

/// <summary>
/// The variable operators, value for value as Zaldaren.DataModel.Enums.Operators.
/// </summary>
[LocalizableDescription(typeof(OperatorsInfo))]
public enum Operators
{
    [XmlEnum("none")] None = 0,
    [XmlEnum("add")] Addition = 1,
    [XmlEnum("minus")] Subtraction = 2,
    [XmlEnum("mult")] Multiplication = 3,
    [XmlEnum("div")] Division = 4,
    [XmlEnum("ass")] Assignment = 5,
    [XmlEnum("lt")] LessThan = 6,
    [XmlEnum("gt")] GreaterThan = 7,
    [XmlEnum("lte")] LessThanOrEqualTo = 8,
    [XmlEnum("gte")] GreaterThanOrEqualTo = 9,
    [XmlEnum("eq")] Equality = 10,
    [XmlEnum("eqIgnore")] EqualityIgnoreCase = 11,
    [XmlEnum("noteq")] Inequality = 12,
    [XmlEnum("noteqIgnore")] InequalityIgnoreCase = 13,
    [XmlEnum("btw")] Between = 14,
    [XmlEnum("not")] NOTAssignment = 15,
}
