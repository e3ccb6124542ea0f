/*
 * Navigation action without fields; only its XML node name and the bwActNavigation base define it.
 */
using System.Xml.Serialization;


namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
	/// <summary>
	/// Summary description for bwActTriggerPrevSlide.
	/// </summary>
	public sealed class bwActTriggerPrevSlide : bwActNavigation
	{
        public const string XML_NODE_NAME = "trigger_prev_slide";

		public bwActTriggerPrevSlide()
            : base()
		{
		}

	}
}
