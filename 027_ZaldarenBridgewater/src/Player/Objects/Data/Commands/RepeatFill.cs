/*
 * Carries no data; ToString writes only the single-character command id "G".
 */
namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    public class RepeatFill : VectorCommand
    {
        private const string CommandId = "G";

        public override string ToString()
        {
            return CommandId;
        }
    }
}
