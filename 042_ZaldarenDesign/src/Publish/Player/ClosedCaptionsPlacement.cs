using System.Xml.Serialization;

namespace Zaldaren.Model.Player
{
    /// <summary>Where the player shows closed captions: over the bottom of the video or below it.</summary>
    public enum ClosedCaptionsPlacement
    {
        [XmlEnum("bottomovervideo")]
        BottomOverVideo,
        [XmlEnum("bottombelowvideo")]
        BottomBelowVideo
    }
}
