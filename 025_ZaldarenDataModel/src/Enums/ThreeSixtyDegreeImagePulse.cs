/*
 * Lists when a 360-degree image hotspot pulses; NoPulse is 0.
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum ThreeSixtyDegreeImagePulse
    {
        [XmlEnum("none")]
        NoPulse,
        [XmlEnum("unvisited")]
        WhenUnvisited
    }

}
