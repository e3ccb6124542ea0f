/*
 * Lists video kinds. Each member has a Description string and a separate XML token, which differ
 * for Video ("video" against "vid").
 */
using System.ComponentModel;
using System.Xml.Serialization;


using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription("Zaldaren.Design.Shapes.Controls.VideoModeInfo, Zaldaren.Design")]
    public enum VideoMode
    {
        [Description("video")]
        [XmlEnum("vid")]
        Video,
        [Description("swf")]
        [XmlEnum("swf")]
        Swf,
    }
}
