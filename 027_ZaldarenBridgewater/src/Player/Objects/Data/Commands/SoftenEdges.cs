/*
 * Carries no data; ToString writes only the single-character command id "w".
 */
namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    public class SoftenEdges : VectorCommand
    {
        private const string CommandId = "w";

        public override string ToString()
        {
            return CommandId;
        }
    }
}
