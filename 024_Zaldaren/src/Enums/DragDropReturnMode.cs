/*
 * Return settings for dragged items, saved as any or correct; the display text type is named by a
 * type-name string.
 */
using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums;

[LocalizableDescription("ElbeLia.Shapes.Interactions.DragDropReturnModeInfo, ElbeLia.Story")]
public enum DragDropReturnMode
{
    [XmlEnum("any")]
    OutsideDropTarget,

    [XmlEnum("correct")]
    OutsideCorrectDropTarget
}
