using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Hint caption setting.
    /// </summary>
    public enum HintCaptionSetting
    {
        /// <summary>
        /// None
        /// </summary>
        [XmlEnum("none")]
        None = 0,

        /// <summary>
        /// Mouse Hover
        /// </summary>
        [XmlEnum("hover")]
        OnHover = 1,

        /// <summary>
        /// Always
        /// </summary>
        [XmlEnum("alwys")]
        AlwaysShow = 2
    }
}
