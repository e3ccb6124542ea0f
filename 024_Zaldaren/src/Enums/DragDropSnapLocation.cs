/*
 * How a dropped item settles: tiled, stacked at random or offset, snapped to centre, or left free.
 * Tile is the zero default.
 */
using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums;

[LocalizableDescription("Zaldaren.Design.DragDropSnapLocationInfo, Zaldaren.Design")]
public enum DragDropSnapLocation
{
    [XmlEnum("tile")]
    Tile,
        
    [XmlEnum("rand")]
    StackRandom,

    [XmlEnum("off")]
    StackOffset,
        
    [XmlEnum("cntr")]
    SnapToCenter,
        
    [XmlEnum("free")]
    Free
}
