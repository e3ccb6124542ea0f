/*
 * Lists where a theme comes from, with the XML token for each kind.
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum ThemeType
    {
        [XmlEnum("builtIn")]
        BuiltIn,
        [XmlEnum("custom")]
        Custom,
        [XmlEnum("internal")]
        Internal
    }

}
