/*
 * Two update actions, Release and Drag, stored in XML as "release" and "drag"; Release is 0 and so
 * the default.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription("Zaldaren.Design.Shapes.Controls.DraggableControlUpdateActionInfo, Zaldaren.Design")]
    public enum DraggableControlUpdateAction
    {
        [XmlEnum("release")]
        Release = 0,
        [XmlEnum("drag")]
        Drag = 1,
    }
}
