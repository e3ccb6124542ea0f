/*
 * Navigation action without fields; only its XML node name and the bwActNavigation base define it.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
	/// <summary>
	/// Summary description for bwActTriggerSlideFinish.
	/// </summary>
	public sealed class bwActTriggerSlideFinish : bwActNavigation
	{
        public const string XML_NODE_NAME = "trigger_slide_finish";

		public bwActTriggerSlideFinish()
            : base()
		{
		}

    }
}
