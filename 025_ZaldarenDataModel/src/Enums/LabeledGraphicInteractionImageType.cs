/*
 * Background choices for labeled graphic interactions, each with an XML code and Description
 * attribute text.
 */
using System.Xml.Serialization;
using System.ComponentModel;

namespace Zaldaren.DataModel.Enums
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
