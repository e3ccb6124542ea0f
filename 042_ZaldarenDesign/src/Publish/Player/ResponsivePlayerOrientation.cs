using System.Xml.Serialization;

namespace Zaldaren.Model.Player
{
    /// <summary>
    /// The orientations the responsive player allows on phones and tablets: any (Auto; All and Both
    /// name the same value) or portrait only.
    /// </summary>
    public enum ResponsivePlayerOrientation
    {
        [XmlEnum("auto")]
        Auto,
        [XmlEnum("auto")]
        All = Auto,
        [XmlEnum("auto")]
        Both = Auto,
        [XmlEnum("portrait")]
        Portrait
    }
}
