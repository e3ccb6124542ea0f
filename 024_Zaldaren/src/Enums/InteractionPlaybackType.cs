using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Interactive quiz playback type
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the ElbeLia assembly
    /// </remarks>
    [LocalizableDescription("ElbeLia.Shapes.InteractionPlaybackTypeInfo, ElbeLia.Story")]
    public enum InteractionPlaybackType
    {
        /// <summary>
        /// Interactive
        /// </summary>
        [XmlEnum("intr")]
        Interactive = 0,

        /// <summary>
        /// Linear
        /// </summary>
        [XmlEnum("lin")]
        Linear = 1,

        /// <summary>
        /// Presentation
        /// </summary>
        [XmlEnum("pres")]
        Presentation = 2
    }
}
