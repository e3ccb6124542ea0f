/*
 * Lists the ways a dragged item can settle where it is dropped, each written to XML under a short
 * code such as "cntr" for SnapToCenter.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription("Zaldaren.Design.DragDropSnapLocationInfo, Zaldaren.Design")]
    public enum DragDropSnapLocation
    {
        [XmlEnum("tile")]
        Tile = 0,
        [XmlEnum("rand")]
        StackRandom = 1,
        [XmlEnum("off")]
        StackOffset = 2,
        [XmlEnum("cntr")]
        SnapToCenter = 3,
        [XmlEnum("free")]
        Free = 4,
    }
}
