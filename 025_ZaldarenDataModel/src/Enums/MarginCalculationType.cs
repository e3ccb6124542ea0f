/*
 * Margin source: Bounds ("b", 0, the default) or Renderer ("r", 1).
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum MarginCalculationType
    {
        [XmlEnum("b")]
        Bounds = 0,
        [XmlEnum("r")]
        Renderer = 1
    }
}
