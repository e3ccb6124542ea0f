using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Header navigation action
    /// </summary>
    public enum InteractionHeaderNavAction
    {
        /// <summary>
        /// Next page
        /// </summary>
        [XmlEnum("next")]
        Next,

        /// <summary>
        /// Previous page
        /// </summary>
        [XmlEnum("prev")]
        Previous
    }
}
