/*
 * Action with no fields of its own; only its XML node name sets it apart from other actions.
 */
namespace Zaldaren.Bridgewater.Player.Actions.Media
{
    /// <summary>
    /// Summary description for bwActRestartGlobalVideo.
    /// </summary>
	public sealed class bwActRestartGlobalVideo : bwAction
	{
        public const string XML_NODE_NAME = "restart_global_video";

        public bwActRestartGlobalVideo()
            : base()
		{

		}

    }
}
