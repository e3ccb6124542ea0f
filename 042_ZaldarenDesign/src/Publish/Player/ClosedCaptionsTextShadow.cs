using System.Xml.Serialization;

namespace Zaldaren.Model.Player
{
    /// <summary>The shadow drawn behind the player's closed-caption text.</summary>
    public enum ClosedCaptionsTextShadow
    {
        [XmlEnum("none")]
        None,
        [XmlEnum("raised")]
        RaisedTextShadow
    }
}
