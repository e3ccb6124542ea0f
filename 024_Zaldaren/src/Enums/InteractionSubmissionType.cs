using System;
using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Submission type
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the ElbeLia assembly
    /// </remarks>
    [LocalizableDescription("ElbeLia.Shapes.InteractionSubmissionTypeInfo, ElbeLia.Story")]
    public enum InteractionSubmissionType
    {
        /// <summary>
        /// Player
        /// </summary>
        [XmlEnum("plyr")]
        Player = 0,

        /// <summary>
        /// Click
        /// </summary>
        [XmlEnum("clk")]
        OnClick = 1,

        /// <summary>
        /// Double click
        /// </summary>
        [XmlEnum("dblClk")]
        OnDoubleClick = 2,

        /// <summary>
        /// Right click
        /// </summary>
        [XmlEnum("rtClk")]
        OnRightClick = 3,

        /// <summary>
        /// Key press
        /// </summary>
        [XmlEnum("key")]
        OnKeyPress = 4
    }
}
