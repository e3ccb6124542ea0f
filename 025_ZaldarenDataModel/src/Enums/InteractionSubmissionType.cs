/*
 * Submission triggers valued 0 to 4: Player comes first and is the default, followed by the click,
 * double-click, right-click and key-press triggers, each with an XML code such as "dblClk".
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription("ElbeLia.Shapes.InteractionSubmissionTypeInfo, ElbeLia.Story")]
    public enum InteractionSubmissionType
    { 
        // ReSharper disable InconsistentNaming
        [XmlEnum("plyr")]
        Player = 0,
        [XmlEnum("clk")]
        OnClick = 1,
        [XmlEnum("dblClk")]
        OnDoubleClick = 2,
        [XmlEnum("rtClk")]
        OnRightClick = 3,
        [XmlEnum("key")]
        OnKeyPress = 4
        // ReSharper restore InconsistentNaming
    }
}
