using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    /// DisablePixelHinting
    /// </summary>
    public class DisablePixelHinting : VectorCommand
    {
        /// <summary>
        /// A flag command with no payload, so the code is its whole encoding.
        /// </summary>
        private const string CommandId = "Y";

        /// <summary>
        /// Write the command out the compacted string format
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return CommandId;
        }
    }
}
