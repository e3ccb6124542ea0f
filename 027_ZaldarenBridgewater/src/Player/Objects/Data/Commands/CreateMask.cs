using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    ///     CreateMask
    /// </summary>
    public class CreateMask : VectorCommand
    {
        /// <summary>
        /// A bare code with no payload; the player takes the meaning from where it sits among the
        /// surrounding commands.
        /// </summary>
        private const string CommandId = "1";

        /// <summary>
        ///  Write the command out the compacted string format
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return CommandId;
        }
    }
}
