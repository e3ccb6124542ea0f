using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions
{
	/// <summary>
	/// Cancels the current event
	/// </summary>
	public sealed class bwActCancelEvent : bwAction
	{
	#region XML NODE constants
		/// <summary>
		/// Has no fields, so it serialises as a bare element.
		/// </summary>
		public const string XML_NODE_NAME = "cancel_event";
	#endregion
	}
}
