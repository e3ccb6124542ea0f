/*
 * Lists trigger groups with XML tokens; None is 0, and the other three count up from 1.
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum TriggerGroup
    {
        [XmlEnum("none")]
        None = 0,
        [XmlEnum("next")]
        NextButton,
        [XmlEnum("success")]
        Success,
        [XmlEnum("fail")]
        Failure
    }

}
