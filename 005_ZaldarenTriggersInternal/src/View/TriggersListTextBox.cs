/*
 * An in-place text editor that raises ValueUpdated and hides itself on Enter or focus loss, while
 * Escape hides it without raising the event.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Triggers.Internal.View
{
	internal sealed class TriggersListTextBox : MetroTextBox
	{
		/// <summary>
		/// Guards against a second ValueUpdated from focus events fired while hiding; reset in
		/// finally.
		/// </summary>
		private Boolean cancelled;

		public event EventHandler ValueUpdated;

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Escape)
			{
				cancelled = true;
				try
				{
					Hide();
				}
				finally
				{
					cancelled = false;
				}
			}
			else if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
			{
				NotifyValueUpdated();
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			NotifyValueUpdated();
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			NotifyValueUpdated();
		}

		private void NotifyValueUpdated()
		{
			if (cancelled || !Visible)
				return;
			cancelled = true;
			try
			{
				ValueUpdated?.Invoke(this, EventArgs.Empty);
				Hide();
			}
			finally
			{
				cancelled = false;
			}
		}
	}
}
