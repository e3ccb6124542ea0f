/*
 * Line end cap shapes, stored as "def", "sq", "rnd" or "flat", with display text from CapTypeInfo.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription(typeof(CapTypeInfo))]
    public enum CapType
    {
        [XmlEnum("def")]
        Default = 0,
        [XmlEnum("sq")]
        Square = 1,
        [XmlEnum("rnd")]
        Round = 2,
        [XmlEnum("flat")]
        Flat = 3,
    }
}
