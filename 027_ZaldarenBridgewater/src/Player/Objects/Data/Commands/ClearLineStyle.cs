using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    /// ClearLineStyle
    /// </summary>
    public class ClearLineStyle : VectorCommand
    {
        /// <summary>
        /// This command carries no data, so the one-character code is the whole compact output.
        /// </summary>
        private const string CommandId = "P";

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
