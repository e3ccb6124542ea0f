/*
 * Whether a draggable control updates on release or while dragging; Release is 0.
 */
using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums;

[LocalizableDescription("Zaldaren.Design.Shapes.Controls.DraggableControlUpdateActionInfo, Zaldaren.Design")]
public enum DraggableControlUpdateAction
{
    [XmlEnum("release")]
    Release,
        
    [XmlEnum("drag")]
    Drag
}
