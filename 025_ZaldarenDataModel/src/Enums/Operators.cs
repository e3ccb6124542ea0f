/*
 * Operators for variable expressions, each with an XML code and an OperatorData attribute giving
 * an array of VariableDataType values and a boolean. The boolean is true on every comparison, 6 to
 * 14 including the case-insensitive forms, and false on None, the arithmetic operators, Assignment
 * and NOTAssignment.
 */
using System.Xml.Serialization;

using Zaldaren.Enums;
using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription(typeof(OperatorsInfo))]
    public enum Operators
    {
        /// <summary>
        /// None passes an empty type array.
        /// </summary>
        [OperatorData(new VariableDataType[] { }, false)]
        [XmlEnum("none")]
        None = 0,
        /// <summary>
        /// The arithmetic operators, 1 to 4, list Number only.
        /// </summary>
        [OperatorData(new[] { VariableDataType.Number }, false)]
        [XmlEnum("add")]
        Addition = 1,
        [OperatorData(new[] { VariableDataType.Number }, false)]
        [XmlEnum("minus")]
        Subtraction = 2,
        [OperatorData(new[] { VariableDataType.Number }, false)]
        [XmlEnum("mult")]
        Multiplication = 3,
        [OperatorData(new[] { VariableDataType.Number }, false)]
        [XmlEnum("div")]
        Division = 4,
        /// <summary>
        /// Assignment, Equality and Inequality list Number, String and Boolean, though Inequality
        /// lists them in a different order.
        /// </summary>
        [OperatorData(new[] { VariableDataType.Number, VariableDataType.String, VariableDataType.Boolean }, false)]
        [XmlEnum("ass")]
        Assignment = 5,
        [OperatorData(new[] { VariableDataType.Number }, true)]
        [XmlEnum("lt")]
        LessThan = 6,
        [OperatorData(new[] { VariableDataType.Number }, true)]
        [XmlEnum("gt")]
        GreaterThan = 7,
        [OperatorData(new[] { VariableDataType.Number }, true)]
        [XmlEnum("lte")]
        LessThanOrEqualTo = 8,
        [OperatorData(new[] { VariableDataType.Number }, true)]
        [XmlEnum("gte")]
        GreaterThanOrEqualTo = 9,
        [OperatorData(new[] { VariableDataType.Number, VariableDataType.String, VariableDataType.Boolean }, true)]
        [XmlEnum("eq")]
        Equality = 10,
        /// <summary>
        /// The IgnoreCase forms, 11 and 13, list String only.
        /// </summary>
        [OperatorData(new[] { VariableDataType.String }, true)]
        [XmlEnum("eqIgnore")]
        EqualityIgnoreCase = 11,
        [OperatorData(new[] { VariableDataType.Number, VariableDataType.Boolean, VariableDataType.String }, true)]
        [XmlEnum("noteq")]
        Inequality = 12,
        [OperatorData(new[] { VariableDataType.String }, true)]
        [XmlEnum("noteqIgnore")]
        InequalityIgnoreCase = 13,
        [OperatorData(new[] { VariableDataType.Number }, true)]
        [XmlEnum("btw")]
        Between = 14,
        /// <summary>
        /// NOTAssignment lists Boolean only, with the boolean false.
        /// </summary>
        [OperatorData(new[] { VariableDataType.Boolean }, false)]
        [XmlEnum("not")]
        NOTAssignment = 15,
    }
}
