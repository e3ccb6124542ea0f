using System.Xml.Serialization;

namespace Zaldaren.Model.Player
{
    /// <summary>How the levels of the player's menu are walked; stored as the "levelbehavior" option.</summary>
    public enum LevelBehavior
    {
        [XmlEnum("sequential")]
        Sequential
    }
}
