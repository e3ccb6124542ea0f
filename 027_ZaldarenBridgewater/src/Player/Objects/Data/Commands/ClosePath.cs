using Zaldaren.Bridgewater.Serialization.Json;
using System.Drawing.Drawing2D;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    ///     ClosePath
    /// </summary>
    public sealed class ClosePath : VectorCommand
    {
        /// <summary>
        /// Only this code is written; FillMode never appears in the compact string.
        /// </summary>
        private const string CommandId = "3";

        internal ClosePath()
        {
        }

        internal ClosePath(FillMode? fillMode)
        {
            this.FillMode = fillMode;
        }

        /// <summary>
        /// Null when built with the parameterless constructor; kept for in-process use by callers
        /// in the assembly.
        /// </summary>
        internal FillMode? FillMode { get; }

        /// <summary>
        /// Write the command out the compacted string format
        /// </summary>
        /// <returns></returns>
        public override string ToString() => CommandId;
    }
}
