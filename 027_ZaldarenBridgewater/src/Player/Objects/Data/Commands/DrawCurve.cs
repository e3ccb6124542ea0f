/*
 * Differs from DrawLines only by overriding CommandIdValue, which here returns "g".
 */
namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    ///     DrawCurve
    /// </summary>
    public class DrawCurve : DrawLines
    {
        private const string CommandId = "g";

        protected override string CommandIdValue => CommandId;
    }
}
