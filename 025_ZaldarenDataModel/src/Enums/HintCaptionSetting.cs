/*
 * Hint caption modes None, OnHover and AlwaysShow, valued 0 to 2, each with an XML code.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum HintCaptionSetting
    {
        [XmlEnum("none")]
        None = 0,
        [XmlEnum("hover")]
        OnHover = 1,
        [XmlEnum("alwys")]
        AlwaysShow = 2,
    }
}
