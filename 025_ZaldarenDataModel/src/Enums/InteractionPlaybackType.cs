/*
 * Playback modes Interactive, Linear and Presentation, valued 0 to 2 and written to XML as "intr",
 * "lin" and "pres"; Interactive is the default.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription("ElbeLia.Shapes.InteractionPlaybackTypeInfo, ElbeLia.Story")]
    public enum InteractionPlaybackType
    {
        // ReSharper disable InconsistentNaming

        [XmlEnum("intr")]
        Interactive = 0,
        [XmlEnum("lin")]
        Linear = 1,
        [XmlEnum("pres")]
        Presentation = 2
        // ReSharper restore InconsistentNaming
    }
}
