/*
 * Lists trigger origins and their XML tokens; System is 0 and so the default.
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum TriggerType
    {
        [XmlEnum("system")]
        System,
        [XmlEnum("user")]
        User,
        [XmlEnum("internal")]
        Internal,
        [XmlEnum("internalEdit")]
        InternalEditable
    }

}
