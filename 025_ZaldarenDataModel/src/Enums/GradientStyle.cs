/*
 * Gradient styles with implicit values: Default 0, Linear 1, Reflected 2.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum GradientStyle
    {
        [XmlEnum("def")]
        Default,
        [XmlEnum("lin")]
        Linear,
        [XmlEnum("ref")]
        Reflected
    }
}
