/*
 * Carries no data; ToString writes only the single-character command id "2".
 */
namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    public class EndPath : VectorCommand
    {
        private const string CommandId = "2";

        public override string ToString()
        {
            return CommandId;
        }
    }
}
