using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Saved as "b" or "r"; changing either code stops existing XML from loading.
    /// </summary>
    public enum MarginCalculationType
    {
        /// <summary>
        /// Bounds
        /// </summary>
        [XmlEnum("b")]
        Bounds = 0,

        /// <summary>
        /// Renderer
        /// </summary>
        [XmlEnum("r")]
        Renderer = 1,
    }
}
