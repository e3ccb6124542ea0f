/*
 * An in-place hot-key editor that widens to fit its key text and, when focus leaves, raises
 * ValueUpdated and hides itself; Escape hides it without raising the event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Triggers.Internal.View
{
	internal sealed class TriggersListHotKey : MetroHotKey
	{
		/// <summary>
		/// Set while hiding, so the focus-loss and leave handlers that fire meanwhile skip the
		/// update; finally blocks reset it.
		/// </summary>
		private Boolean cancelled;

		public event EventHandler ValueUpdated;

		public TriggersListHotKey() =>
			AllowSystemKeys = true;

		protected override void OnPaint(PaintEventArgs e)
		{
			// Width is the larger of MinimumSize.Width and the text width plus padding and margin,
			// for example 60.4 + 4 + 6 rounds to 70.
			using (Graphics graphics = CreateGraphics())
				Width = Math.Max(
					MinimumSize.Width,
					Convert.ToInt32(graphics.MeasureString(KeysToString(Keys), Font).Width + Padding.Horizontal + Margin.Horizontal));
			base.OnPaint(e);
		}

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
