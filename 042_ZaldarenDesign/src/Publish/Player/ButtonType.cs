using System.Xml.Serialization;

namespace Zaldaren.Model.Player
{
    /// <summary>
    /// How the player's next, previous and submit buttons are drawn; stored as a player control
    /// option under its XML name.
    /// </summary>
    public enum ButtonType
    {
        [XmlEnum("animated")]
        Animated
    }
}
