/*
 * Lists the kinds of data a trigger condition tests, with their XML tokens; ShapeState is 0.
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum TriggerConditionDataType
    {
        [XmlEnum("state")]
        ShapeState,
        [XmlEnum("value")]
        VariableValue,
        [XmlEnum("var")]
        VariableVariable,
        [XmlEnum("wndType")]
        WindowType,
        [XmlEnum("lang")]
        Language
    }

}
