/*
 * Three visibility states: show, transparent and hide. Show is zero and therefore the default.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums 
{
    public enum BackgroundTimeManagerVisibilityState {

        [XmlEnum("show")]
        Show = 0,

        [XmlEnum("trans")]
        Transparent = 1,

        [XmlEnum("hide")]
        Hide = 2,
    }
}
