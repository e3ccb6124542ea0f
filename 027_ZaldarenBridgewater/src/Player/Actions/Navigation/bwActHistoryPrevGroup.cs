/*
 * Navigation action without fields; only its XML node name and the bwActNavigation base define it.
 */
namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
    /// <summary>
    /// Summary description for bwActHistoryPrevGroup.
    /// </summary>
    public sealed class bwActHistoryPrevGroup : bwActNavigation
    {
        public const string XML_NODE_NAME = "history_prev_group";

        public bwActHistoryPrevGroup()
            : base()
        {
        }

    }
}
