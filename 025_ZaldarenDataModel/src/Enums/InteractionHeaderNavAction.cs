/*
 * Header navigation step: Next is 0 and the default, Previous is 1.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum InteractionHeaderNavAction
    {
        [XmlEnum("next")]
        Next = 0,
        [XmlEnum("prev")]
        Previous = 1
    }
}
