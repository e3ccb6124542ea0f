/*
 * Chooses a labeled graphic's background, blank or image; XmlEnum gives serialized names,
 * Description display text.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    public enum LabeledGraphicInteractionImageType
    {
        [XmlEnum("none")] 
        [Description("Use blank background")]
        None = 0,

        [XmlEnum("pic")]
        [Description("Use buit-in image")]
        Picture = 1
    }
}
