/*
 * Four alignment sides for drag-and-drop; Top is 0 and therefore the default.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums 
{
    public enum DragDropAlign {

        [XmlEnum("top")]
        Top = 0,

        [XmlEnum("bottom")]
        Bottom = 1,

        [XmlEnum("left")]
        Left = 2,

        [XmlEnum("right")]
        Right = 3,
    }
}
