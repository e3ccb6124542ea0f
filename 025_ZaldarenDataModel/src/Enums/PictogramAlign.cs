using Zaldaren.DataModel.Attributes;
using System;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the pictogram alignment options.
    /// </summary>
    [Flags]
    public enum PictogramAlign
    {
        /// <summary>
        /// The default alignment.
        /// </summary>
        [XmlEnum("def")]
        Default = 0,

        /// <summary>
        /// Align pictogram to the left.
        /// </summary>
        [XmlEnum("l")]
        Left = 1,

        /// <summary>
        /// Align pictogram to the right.
        /// </summary>
        [XmlEnum("r")]
        Right = 2,

        /// <summary>
        /// Align pictogram and text.
        /// </summary>
        [XmlEnum("text")]
        Text = 4,

        /// <summary>
        /// Align pictogram to the left and text.
        /// </summary>
        [XmlEnum("leftText")]
        LeftText = Left | Text,

        /// <summary>
        /// Align pictogram to the right and text.
        /// </summary>
        [XmlEnum("rightText")]
        RightText = Right | Text
    }
}
