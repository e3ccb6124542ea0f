/*
 * Encodes a polygon the same way as DrawLines, under command id "f".
 */
namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    public class DrawPolygon : DrawLines
    {
        private const string CommandId = "f";
        protected override string CommandIdValue => CommandId;
    }
}
