using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the style options for a radio button.
    /// </summary>
    public enum RadioButtonStyle
    {
        /// <summary>
        /// Default radio button style.
        /// </summary>
        [XmlEnum("def")]
        Default,

        /// <summary>
        /// Radio button style 1 (status color with white check mark).
        /// </summary>
        [XmlEnum("style1")]
        Style1,

        /// <summary>
        /// Radio button style 2 (gray circle with black check mark).
        /// </summary>
        [XmlEnum("style2")]
        Style2,

        /// <summary>
        /// Radio button style 3 (white circle with black check mark).
        /// </summary>
        [XmlEnum("style3")]
        Style3,

        /// <summary>
        /// Radio button style 4 (gray circle with black line).
        /// </summary>
        [XmlEnum("style4")]
        Style4
    }
}
