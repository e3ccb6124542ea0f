using System.Xml.Serialization;

namespace Zaldaren.Model.Player
{
    /// <summary>
    /// The player's navigation restriction: free, restricted (Simple) or locked (SimpleOnline). The
    /// other names stand for the same values; they are stored as a player control option under
    /// their XML name.
    /// </summary>
    public enum MenuFlow
    {
        [XmlEnum("free")]
        None,
        [XmlEnum("free")]
        Free = None,
        [XmlEnum("free")]
        NoRestriction = None,
        [XmlEnum("free")]
        Unrestricted = None,
        [XmlEnum("simple")]
        Simple,
        [XmlEnum("simple")]
        Restrict = Simple,
        [XmlEnum("simpleonline")]
        SimpleOnline,
        [XmlEnum("simpleonline")]
        Lock = SimpleOnline
    }
}
