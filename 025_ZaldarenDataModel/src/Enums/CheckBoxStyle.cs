/*
 * Check box style presets (Default and Style1 to Style4), where each value equals its style
 * number.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums 
{
    public enum CheckBoxStyle {

        [XmlEnum("def")]
        Default = 0,

        [XmlEnum("style1")]
        Style1 = 1,

        [XmlEnum("style2")]
        Style2 = 2,

        [XmlEnum("style3")]
        Style3 = 3,

        [XmlEnum("style4")]
        Style4 = 4
    }
}
