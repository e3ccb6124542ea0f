/*
 * Lists the kinds of variables with XML tokens; BuildIn is 0 and serializes as "builtIn".
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum VariableType
    {
        [XmlEnum("builtIn")]
        BuildIn,
        [XmlEnum("system")]
        System,
        [XmlEnum("user")]
        User,
        [XmlEnum("prop")]
        Property
    }
}
