/*
 * Navigation action without fields; only its XML node name and the bwActNavigation base define it.
 */
using System.Xml.Serialization;


namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
	/// <summary>
	/// Summary description for bwActTriggerNextSlide.
	/// </summary>
	public sealed class bwActTriggerNextSlide : bwActNavigation
	{
        public const string XML_NODE_NAME = "trigger_next_slide";

		public bwActTriggerNextSlide()
            : base()
		{
		}

    }
}
