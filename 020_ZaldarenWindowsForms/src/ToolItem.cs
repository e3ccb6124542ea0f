/*
 * Implements a 22x22 toolbox button tied to a tool panel and, optionally, to a command or a
 * drop-down menu. The button is enabled only while it has a panel and its command, if any, is
 * enabled, and that state is copied to the panel. Checking a button unchecks every other ToolItem
 * under the same parent and activates its panel; unchecking hides the panel. A left click either
 * opens the drop-down menu below the button, which stays checked while the menu is shown, or
 * checks the button when it has a panel and no menu.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Runtime.InteropServices;
using System.ComponentModel;

namespace Zaldaren.Windows.Forms
{
	[DesignTimeVisible(false), ToolboxItem(false)]
	public class ToolItem : Button, ICommandControl
	{
		public ToolItem()
		{
			Width = 22;
			Height = 22;
			FlatStyle = FlatStyle.Popup;
			Text = string.Empty;
			BackColor = Color.FromArgb(250, 250, 250);
			Enabled = false;
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		private Toolbox toolbox;

		[Browsable(false)]
		public Toolbox Toolbox 
		{
			get { return toolbox; }
			set 
			{
				// The field is set before Tools.Add runs, so the collection's insert hook, which
				// assigns Toolbox back, sees an equal value and does not recurse.
				if(toolbox != value) 
				{
					toolbox = value;
					Parent = toolbox;
					if(toolbox != null) 
						toolbox.Tools.Add(this);
				}
			}
		}

		private BaseToolPanel toolpanel;

		public BaseToolPanel ToolPanel 
		{
			get { return toolpanel; }
			set 
			{
				if(toolpanel != value) 
				{
					toolpanel = value;
					if(toolpanel != null) toolpanel.ToolItem = this;
					// With a panel and no command the button becomes enabled; with a null panel or
					// a disabled command it stays disabled.
					Enabled = (toolpanel != null) && (Command == null || Command.Enabled);
					if(toolpanel != null) {
						toolpanel.Enabled = Enabled;
					}
				}
			}
		}

		private ToolButtonGroup group;

		public ToolButtonGroup Group 
		{
			get { return group; }
			set 
			{
				if(group != value) 
				{
					group = value;
					Invalidate();
				}
			}
		}

		private bool _checked = false;

		public bool Checked 
		{
			get { return _checked; }
			set 
			{
				if(_checked != value) 
				{
					_checked = value;
					Refresh();
					if(_checked) 
					{
						// Parent must be set before checking, since sibling buttons are found
						// through Parent.Controls.
						foreach(Control ctrl in Parent.Controls) 
						{
							if(ctrl is ToolItem && ctrl != this) (ctrl as ToolItem).Checked = false;
						}
						if(toolpanel != null)
							toolpanel.Activate();
					}
					else if(toolpanel != null) toolpanel.Hide();
				}
			}
		}

		protected override void OnTextChanged (EventArgs e)
		{
			base.OnTextChanged (e);
			ZaldarenApplication.SetToolTip(this, Text, false);
		}

		private ContextMenu dropdownmenu;

		public ContextMenu DropDownMenu 
		{
			get { return dropdownmenu; }
			set { dropdownmenu = value; }
		}

		private bool IsMouseInControl 
		{
			get 
			{
				POINT mousePos = new POINT(Control.MousePosition);
				// WindowFromPoint returns the topmost window under the cursor, so this is false
				// when another window covers the button.
				return user32.WindowFromPoint(mousePos) == this.Handle;
			}
		}

		private bool IsMouseDown
		{
			get { return IsMouseInControl && Control.MouseButtons == MouseButtons.Left; }
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		protected override void OnPaint (PaintEventArgs e)
		{
			// The button draws as pressed while the left button is held over it, or while it has
			// focus and the space-key test succeeds.
			bool isMouseDown = this.IsMouseDown ||
				(Focused && ((user32.GetKeyState((int) VirtualKeyboard.VK_SPACE) & 0x80) > 0));

			DrawItemState itemState = DrawItemState.Default;

			if(!Enabled) 
				itemState |= DrawItemState.Disabled;
			if(isMouseDown)
				itemState |= DrawItemState.Selected;
			if(Checked)
				itemState |= DrawItemState.Checked;
			if(IsMouseInControl)
				itemState |= DrawItemState.HotLight;

			Painter.DrawToolButton(e.Graphics, ClientRectangle, Image, BackColor, itemState, group, DropDownMenu != null);
		}

		private bool droppeddown = false;

		[Browsable(false)]
		public bool DroppedDown 
		{
			get { return droppeddown; }
		}

		private bool candropdown = true;

		protected override void OnMouseEnter (EventArgs e)
		{
			base.OnMouseEnter (e);
			// A click that closes the open menu by landing on this button finds candropdown false
			// and does not reopen it; entering the button again after the menu has closed
			// re-enables dropping down.
			candropdown = !DroppedDown;
		}

		protected override void OnMouseDown (MouseEventArgs e)
		{
			base.OnMouseDown (e);
			if(candropdown && e.Button == MouseButtons.Left && DropDownMenu != null) 
			{
				Checked = true;
				try 
				{
					candropdown = false;
					// Show blocks until the menu closes, so DroppedDown is true only while the
					// menu is open; the finally block unchecks the button even if Show throws.
					droppeddown = true;
					DropDownMenu.Show(this, new Point(0, Height + 1));
					droppeddown = false;
				}
				finally 
				{
					Checked = false;
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			if(e.Button == MouseButtons.Left && DropDownMenu == null && toolpanel != null) 
				Checked = true;
		}

		protected override void OnEnabledChanged (EventArgs e)
		{
			base.OnEnabledChanged (e);
			if(toolpanel != null) 
			{
				toolpanel.Enabled = Enabled;
			}
		}

		private ICommand command;

		[Browsable(false)]
		public ICommand Command 
		{
			get { return command; }
			set 
			{
				if(command != value) 
				{
					if(command != null) command.Updated -= new CommandEventHandler(command_Updated);
					command = value;
					if(command != null) 
					{
						command.Updated += new CommandEventHandler(command_Updated);
						command_Updated(command, new CommandEventArgs(command));
					}
				}
			}
		}

		private void command_Updated(object sender, CommandEventArgs e)
		{
			// A command can enable the button only when a panel is assigned.
			this.Enabled = e.Command.Enabled && toolpanel != null;
			this.Visible = e.Command.Visible;
			if(e.Command.ToolTipProvider != null) e.Command.SetToolTip(this);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
			// Setting Command to null after base disposal detaches the Updated handler from the
			// command.
			Command = null;
		}
	}
}
