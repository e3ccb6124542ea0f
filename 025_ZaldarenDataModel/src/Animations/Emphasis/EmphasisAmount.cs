/*
 * Strength of an emphasis animation; each member serializes as the lowercase XmlEnum name shown.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Animations.Emphasis
{
    public enum EmphasisAmount
    {
        [XmlEnum("low")]
        Low,
        [XmlEnum("medium")]
        Medium,
        [XmlEnum("high")]
        High,
        [XmlEnum("restore")]
        Restore,
    }
}
