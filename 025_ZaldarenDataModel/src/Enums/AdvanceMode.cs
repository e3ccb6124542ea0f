using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Marker class to be able to set the LocalizableDescription on each value of the enumeration.
    /// </summary>
    [LocalizableDescription("Zaldaren.Design.AdvanceModeInfo, Zaldaren.Design")]
    public enum AdvanceMode
    {
        /// <summary>
        /// Stored as "auto" or "user"; the LocalizableDescription attribute above supplies the
        /// display text.
        /// </summary>
        [XmlEnum("auto")]
        Automatically,
        [XmlEnum("user")]
        ByUser
    }
}
