/*
 * Sides for drag-and-drop alignment, saved as top, bottom, left or right.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum DragDropAlign
{
    [XmlEnum("top")]  Top,
    [XmlEnum("bottom")] Bottom,
    [XmlEnum("left")] Left,
    [XmlEnum("right")] Right
}
