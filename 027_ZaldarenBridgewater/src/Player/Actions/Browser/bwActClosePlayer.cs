/*
 * Navigation action with no data of its own, so only its XML node name and the bwActNavigation
 * base define what it does.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Actions.Navigation;



namespace Zaldaren.Bridgewater.Player.Actions.Browser
{
	/// <summary>
	/// Summary description for bwActClosePlayer.
	/// </summary>
	public sealed class bwActClosePlayer : bwActNavigation
	{
        public const string XML_NODE_NAME = "close_player";
        public bwActClosePlayer()
            : base()
		{
		}


	}
}
