using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    ///     AddTextPlaceholder
    /// </summary>
    public class AddTextPlaceholder : VectorCommand
    {
        /// <summary>
        /// Unlike the other codes this one is internal, so other code in the assembly can match on
        /// the raw "*".
        /// </summary>
        internal const string CommandId = "*";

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
