namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
	/// <summary>
	/// Summary description for bwActHistoryNext.
	/// </summary>
	public sealed class bwActHistoryNext : bwActNavigation
	{
        /// <summary>
        /// Element name under which this action is written; the action carries no data.
        /// </summary>
        public const string XML_NODE_NAME = "history_next";

        public bwActHistoryNext()
            : base()
		{
		}

	}
}
