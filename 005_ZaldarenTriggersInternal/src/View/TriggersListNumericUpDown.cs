/*
 * A numeric editor that commits through DoUpdate whenever it becomes hidden; Enter or leaving the
 * control hides it.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Triggers.Internal.View
{
	internal sealed class TriggersListNumericUpDown : MetroNumericUpDown
	{
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
				Hide();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			// The commit runs before the base raises visibility handlers.
			if (!Visible)
				DoUpdate();
			base.OnVisibleChanged(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			Hide();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// Focus is forwarded to the inner text box so typing goes there.
			TextBox.Focus();
		}
	}
}
