/*
 * Differs from DrawLines only by overriding CommandIdValue, which here returns "h".
 */
namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    ///     DrawClosedCurve
    /// </summary>
    public class DrawClosedCurve : DrawLines
    {
        private const string CommandId = "h";

        protected override string CommandIdValue => CommandId;
    }
}
