/*
 * Field-free action record; its XML element name pause_all_timelines alone identifies it when
 * serialized.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Timeline
{
    public sealed class bwActPauseAllTimelines : bwAction
    {
        public const string XML_NODE_NAME = ("pause_all_timelines");

        public bwActPauseAllTimelines() { } // for serializer
    }
}
