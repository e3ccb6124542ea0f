namespace Zaldaren.Windows.Forms
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Represents a check box that is bound to a <see cref="ICommand"/>.
	/// </summary>
	public sealed class CommandCheckBox :CheckBox, ICommandControl
	{
		/// <summary>
		/// Reflects the state of the command wrapped by this instance.
		/// </summary>
		private ICommand command;

		/// <summary>
		/// Gets or sets the command wrapped by this instance.
		/// </summary>
		/// <value>An implementation of the <see cref="ICommand"/> interface. The command that should be wrapped by this instance.</value>
		[Browsable(false)]
		public ICommand Command
		{
			get
			{
				return command;
			}
			set
			{
				// The equality check avoids subscribing the same handler twice.
				if (command != value)
				{
					if (command != null)
					{
						command.Updated -= new CommandEventHandler(command_Updated);
					}

					command = value;

					if (command != null)
					{
						command.Updated += new CommandEventHandler(command_Updated);
						// Copies the command state at once instead of waiting for its next Updated
						// event.
						command_Updated(command, new CommandEventArgs(command));
					}
				}
			}
		}

		//--- Methods
		/// <summary>
		/// Handles <c>CommandUpdated</c> events.
		/// </summary>
		/// <param name="sender">The object that fired the event.</param>
		/// <param name="e">The <see cref="CommandEventArgs"/> associated with the event.</param>
		private void command_Updated(object sender, CommandEventArgs e)
		{
			Enabled = e.Command.Enabled;
			Visible = e.Command.Visible;
			// Setting Checked raises OnCheckedChanged, which writes the same value back to the
			// command.
			Checked = e.Command.Checked;

			if (e.Command.ToolTipProvider != null)
			{
				e.Command.SetToolTip(this);
			}
		}

		/// <summary>
		/// Ensures that the command is notified when this control checked state changes.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged(e);

			// Changes from either side, user click or command update, are passed on to the
			// command.
			if (command != null)
				command.Checked = Checked;
		}

		/// <summary>
		/// Disposes control resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Clearing the command unsubscribes from Updated after the control is disposed.
			Command = null;
		}
	}
}
