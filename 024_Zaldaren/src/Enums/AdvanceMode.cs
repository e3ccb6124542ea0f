/*
 * Advance mode stored in XML as "auto" or "user"; the attribute names its localized description
 * type by a string.
 */
using System.Xml.Serialization;
using Zaldaren.Attributes;
using Zaldaren.Localization.Resources;

namespace Zaldaren.Enums
{
    [LocalizableDescriptionAttribute("Zaldaren.Design.AdvanceModeInfo, Zaldaren.Design")]
    public enum AdvanceMode
    {
        [XmlEnum("auto")]
        Automatically,
        [XmlEnum("user")]
        ByUser
    }
}
