/*
 * Field-free action record; its element name resume_all_timelines carries its whole meaning in
 * serialized form.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Timeline
{
    public sealed class bwActPlayAllTimelines : bwAction
    {
        public const string XML_NODE_NAME = ("resume_all_timelines");

        public bwActPlayAllTimelines() { } // for serializer
    }
}
