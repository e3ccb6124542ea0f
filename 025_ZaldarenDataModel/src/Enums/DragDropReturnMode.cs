/*
 * Two return modes for dragged items, stored as "any" and "correct". The LocalizableDescription
 * names its info type by an assembly-qualified string rather than by typeof.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums 
{
    [LocalizableDescription("ElbeLia.Shapes.Interactions.DragDropReturnModeInfo, ElbeLia.Story")]
    public enum DragDropReturnMode {
            
        [XmlEnum("any")]
        OutsideDropTarget = 0,

        [XmlEnum("correct")]
        OutsideCorrectDropTarget = 1,
    }
}
