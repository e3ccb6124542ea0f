using Zaldaren.Bridgewater.Player.Actions;

namespace Zaldaren.Design.Publish.Player;

	/// <summary>
	/// Links the last-slide button event to its action group and to the action passed in.
	/// </summary>
	public sealed class LastButtonHandler : ButtonHandler
	{
		/// <summary>
		/// event
		/// </summary>
		public const string EventName = "last_slide_triggered";

		/// <summary>
		/// Action group
		/// </summary>
		public const string ActionGroupName = "ActGrpOnLastButtonClick";

		protected override string PlayerEventName => EventName;

		protected override string PlayerActionGroupName => ActionGroupName;

		protected override bwAction Action => action;

		readonly bwAction action;



		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="action">action to invoke</param>
		public LastButtonHandler(bwAction action)
		{
			this.action=action;
		}
	}
