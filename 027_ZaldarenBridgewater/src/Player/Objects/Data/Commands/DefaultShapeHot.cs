using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    /// DefaultShapeHot
    /// </summary>
    public class DefaultShapeHot : VectorCommand, IJsonCommand
    {
        /// <summary>
        /// It is marked IJsonCommand yet has no converter of its own, and its compact form is just
        /// the code.
        /// </summary>
        private const string CommandId = "Z";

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
