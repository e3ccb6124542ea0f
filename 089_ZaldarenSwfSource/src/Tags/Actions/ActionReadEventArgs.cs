using System;

namespace Zaldaren.SwfSource.Tags.Actions
{
	public sealed class ActionReadEventArgs : EventArgs
	{
		public ActionReadEventArgs(ActionRecord action, object status)
		{
			Action = action;
			Status = status;
		}

		public ActionRecord Action { get; }

		/// <summary>
		/// The status object given to the reader.
		/// </summary>
		public object Status { get; }
	}

	public delegate void ActionReadEventHandler(object sender, ActionReadEventArgs e);
}
