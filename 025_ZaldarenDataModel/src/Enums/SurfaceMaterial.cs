/*
 * Lists the material presets for a surface, each with the short token that XmlSerializer writes in
 * place of the member name.
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum SurfaceMaterial
    {
        /// <summary>
        /// Custom is 0, the default. Inserting a member shifts the numbers of all members after it,
        /// but not their XML tokens.
        /// </summary>
        [XmlEnum("custom")]
        Custom,
        [XmlEnum("none")]
        None,
        [XmlEnum("matte")]
        Matte,
        [XmlEnum("warm")]
        WarmMatte,
        [XmlEnum("plastic")]
        Plastic,
        [XmlEnum("metal")]
        Metal,
        [XmlEnum("dark")]
        DarkEdge,
        [XmlEnum("soft")]
        SoftEdge,
        [XmlEnum("flat")]
        Flat,
        [XmlEnum("wire")]
        Wireframe,
        [XmlEnum("powder")]
        Powder,
        [XmlEnum("trans")]
        TranslucentPowder,
        [XmlEnum("clear")]
        Clear
    }

}
