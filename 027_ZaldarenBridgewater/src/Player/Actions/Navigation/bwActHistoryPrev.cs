namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
	/// <summary>
	/// Summary description for bwActHistoryPrev.
	/// </summary>
	public sealed class bwActHistoryPrev : bwActNavigation
	{
        /// <summary>
        /// Element name under which this action is written; the action carries no data.
        /// </summary>
        public const string XML_NODE_NAME = "history_prev";

        public bwActHistoryPrev()
            : base()
		{
		}

	}
}
