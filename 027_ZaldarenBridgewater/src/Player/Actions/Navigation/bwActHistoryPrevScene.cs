/*
 * Navigation action without fields; only its XML node name and the bwActNavigation base define it.
 */
namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
    /// <summary>
    /// Summary description for bwActHistoryPrevScene.
    /// </summary>
    public sealed class bwActHistoryPrevScene : bwActNavigation
    {
        public const string XML_NODE_NAME = "history_prev_scene";

        public bwActHistoryPrevScene()
            : base()
        {
        }

    }
}
