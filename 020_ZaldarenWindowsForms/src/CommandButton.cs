namespace Zaldaren.Windows.Forms
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Configuration;
	using Zaldaren.Configuration;
	using Drawing;
	using Zaldaren.Resources;
	using Zaldaren.Runtime.InteropServices;

	/// <summary>
	/// Represents a button that is bound to a <see cref="ICommand"/>.
	/// </summary>
	[ToolboxItem(false)]
	public sealed class CommandButton : Button, ICommandControl
	{
		/// <summary>
		/// Reflects the state of the command wrapped by this instance.
		/// </summary>
		private ICommand command;
		private bool _checked = false;
		private StockImages button;
		private StockImages normal;
		private StockImages hover;
		private StockImages down;
		private StockImages disabled;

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
				// Without this check, reassigning the same command would subscribe its handler
				// twice.
				if (command == value)
					return;

				if (command != null)
					command.Updated -= command_Updated;

				command = value;

				if (command != null)
				{
					command.Updated += command_Updated;
					// Copies the command state at once instead of waiting for its next Updated
					// event.
					command_Updated(command, new CommandEventArgs(command));
				}
			}
		}

		/// <summary>
		/// Width of one frame is the strip width divided by this, so it must match the frames in
		/// the Button image.
		/// </summary>
		private int imagecount = 4;

		//--- Constructors
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public CommandButton()
		{
			Width = 16;
			Height = 16;
			FlatStyle = FlatStyle.Flat;
			Text = string.Empty;
		}

		//--- Public properties
		public bool Checked
		{
			get
			{
				return _checked;
			}
			set
			{
				if (_checked == value) return;

				_checked = value;
				Invalidate();
			}
		}

		bool IsMouseInControl
		{
			get
			{
				//* Control.MousePosition is right in all cases, but checking it against the client rectangle doesn't account
				//  for the window's z-order. This can cause problems in case the control is inside a form and behind another
				//  window which belongs to the same form.
				//
				//* WindowFromPoint (Cursor.Position) == Handle has a similar problem because of false-positives.
				//  The topmost window at the mouse position can be the Form which contains the control - which will be returned
				//  by the above method even if the mouse is not on the toolbar.

				var position = new POINT(Control.MousePosition);
				// Only the window directly under the cursor counts, so a window overlapping the
				// button is not taken as a hover.
				return user32.WindowFromPoint(position) == Handle;
			}
		}

		bool IsMouseDown
		{
			get
			{
				return IsMouseInControl && Control.MouseButtons == MouseButtons.Left;
			}
		}

		//--- Methods
		protected override void OnClick(EventArgs e)
		{
			if (Command != null)
			{
				Command.Execute(this);
			}

			base.OnClick(e);
		}

		// Number of Image modes, mouse up, mouse down, disabled, pressed
		public int ImageCount
		{
			get { return imagecount; }
			set { imagecount = value; }
		}

		[DefaultValue(StockImages.None)]
		public StockImages Button
		{
			get { return button; }
			set { button = value; }
		}


		[DefaultValue(StockImages.None)]
		public StockImages Normal
		{
			get { return normal; }
			set { normal = value; }
		}

		[DefaultValue(StockImages.None)]
		public StockImages Hover
		{
			get { return hover; }
			set { hover = value; }
		}

		[DefaultValue(StockImages.None)]
		public StockImages Down
		{
			get { return down; }
			set { down = value; }
		}

		[DefaultValue(StockImages.None)]
		public StockImages Disabled
		{
			get { return disabled; }
			set { disabled = value; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Bitmap image = null;

			// Space held while focused draws the pressed state, as for a left mouse press; bit
			// 0x80 of GetKeyState is the key-down flag.
			bool down = IsMouseDown || Focused && ((user32.GetKeyState((int)Keys.Space) & 0x80) > 0);


			if (Button == StockImages.None)
			{
				StockImages img = Normal;

				if (!IDE.DesignMode)
				{
					if (!Enabled)
						img = Disabled;

					else if (down)
						img = Down;

					else if (IsMouseInControl)
						img = Hover;

					// A state without its own image falls back to Normal; if Normal is Zero too,
					// nothing is drawn.
					if (img == StockImages.None)
						img = Normal;
				}

				if (img != StockImages.None)
				{
					image = (Bitmap)StockResources.GetSharedImage(img);
					g.DrawImage(image, ClientRectangle, 0, 0, image.Width, image.Height,
						GraphicsUnit.Pixel);
				}
			}

			else
			{
				image = (Bitmap)StockResources.GetSharedImage(Button);

				// Calculate the starting x-position for one image within an image-strip
				int left = 0;
				int width = image.Width / imagecount;

				if (!IDE.DesignMode)
				{
					// Strip frames are normal, hover, down, disabled, checked, at offsets 0 to 4
					// times the width.
					if (!Enabled)
						left = width * 3;
					else if (down)
						left = width * 2;
					else if (IsMouseInControl)
						left = width;
					else if (Checked)
						left = width * 4;

					// Checked overrides Disabled, so a disabled checked button shows the checked
					// frame.
					if (Checked && !Enabled)
						left = width * 4;

					// With fewer frames than the chosen state needs, e.g. ImageCount 4 and
					// Checked, the offset passes the strip and the first frame is used.
					if (left > image.Width - 1)
						left = 0;
				}

				g.DrawImage(image, ClientRectangle, left, 0, width, image.Height,
					GraphicsUnit.Pixel);
			}

			if (Text.Length > 0)
			{
				using (StringFormat sFormat = new StringFormat())
				{
					sFormat.Alignment = StringAlignment.Center;       //Horizontal
					sFormat.LineAlignment = StringAlignment.Center;   //Vertical
					sFormat.FormatFlags = StringFormatFlags.NoWrap;
					using (var brush = new SolidBrush(ForeColor))
					{
						g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
						g.DrawString(Text, Font, brush, ClientRectangle, sFormat);
					}
				}
			}
		}

		/// <summary>
		/// Also applies the command's Text, which overwrites the empty Text set in the constructor.
		/// </summary>
		private void Update(ICommand command)
		{
			if (command == null) throw new ArgumentNullException(nameof(command));

			Enabled = command.Enabled;
			Visible = command.Visible;
			Checked = command.Checked;

			Text = command.Text;

			if (command.ToolTipProvider != null)
			{
				command.SetToolTip(this);
			}
		}

		private void command_Updated(object sender, CommandEventArgs e)
		{
			Update(e.Command);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Clearing the command unsubscribes from Updated, so the command no longer calls into
			// a disposed control.
			Command = null;
		}
	}
}
