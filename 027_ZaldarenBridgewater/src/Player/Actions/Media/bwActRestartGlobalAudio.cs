/*
 * An action with no fields of its own, written to XML under the restart_global_audio node name.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Media
{
    public sealed class bwActRestartGlobalAudio : bwAction
    {
        public const string XML_NODE_NAME = "restart_global_audio";

        public bwActRestartGlobalAudio()
        {}
    }
}
