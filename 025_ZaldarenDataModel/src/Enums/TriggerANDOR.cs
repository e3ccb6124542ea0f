/*
 * Lists how trigger conditions combine; And is 0 and so the default.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription(typeof(TriggerANDORInfo))]
    public enum TriggerANDOR
    {
        [XmlEnum("and")]
        And = 0,
        [XmlEnum("or")]
        Or = 1
    }

}
