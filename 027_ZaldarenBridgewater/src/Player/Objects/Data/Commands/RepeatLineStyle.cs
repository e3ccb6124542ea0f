/*
 * Carries no data; ToString writes only the single-character command id "Q".
 */
namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    public class RepeatLineStyle : VectorCommand
    {
        private const string CommandId = "Q";
        public override string ToString()
        {
            return CommandId;
        }
    }
}
