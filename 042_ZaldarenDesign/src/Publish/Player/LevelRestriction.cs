using System.Xml.Serialization;

namespace Zaldaren.Model.Player
{
    /// <summary>Whether the levels of the player's menu are locked; stored as the "levelrestriction" option.</summary>
    public enum LevelRestriction
    {
        [XmlEnum("locked")]
        Locked
    }
}
