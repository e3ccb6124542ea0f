using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms
{	
	/// <summary>
	/// Window control that can be hosted on the SideBar control.
	/// </summary>
	[ToolboxItem(false)]
    [DesignTimeVisible(false)]
	public class SideBarGroup : Panel, ICommandControl
	{
		/// <summary>
		/// Initialize a new instance of the SideBarGroup class.
		/// </summary>
		public SideBarGroup()
		{
			// size the panel
            Dock = DockStyle.Top;
            // The top padding of 31 keeps child controls below the title strip, and the side
            // padding of 9 matches the title inset used when painting.
            DockPadding.Left = 9;
            DockPadding.Top = 31;
            DockPadding.Right = 9;
            DockPadding.Bottom = 8;
			// user paint control
			SetStyle(ControlStyles.UserPaint, true);
			// all paint in the wm_paint
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// user double buffer, not flicker free
			SetStyle(ControlStyles.DoubleBuffer, true);
			// set the fore color
			ForeColor = Color.Black;
			// set the background color
			BackColor = Color.Transparent;
		}
		/// <summary>
		/// Initialize a new instance of the SideBarGroup class, with the initial window text and height.
		/// </summary>
		/// <param name="text">The initial window text and title displayed when the showtitle property is true.</param>
		/// <param name="height">The initial window height.</param>
		public SideBarGroup(string text, int height) : this()
		{
			// set the window text
			Text = text;
			// set the height
			Height = height;
		}
		/// <summary>
		/// The parent sidebar control.
		/// </summary>
		private SideBar sidebar;		
		/// <summary>
		/// Gets or sets the sidebar collection that this panel belongs to, which is the object providing the image for the top and bottom.
		/// </summary>
		public SideBar SideBar
		{
			get{return sidebar;}
			// The previous side bar's list is left before the new one is joined, so a group never
			// sits in two lists at once. Adding to the list sets this property again, and the
			// equality check ends that recursion.
			set
			{
				// if the sidebar is changing
				if(sidebar != value)
				{
					// if a sidebar exists
					if(sidebar != null)
						// remove from the collection
						sidebar.Groups.Remove(this);
					// change the sidebar
					sidebar = value;
					// if a sidebar exists
					if(sidebar != null)
					{
						// add to the new siderbar
						sidebar.Groups.Add(this);
						// set the parent 
						Parent = sidebar;
						// if in design mode
						if(DesignMode)
							// bring to front
							BringToFront();
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets if the sidebar group is editable and supports editing the Title.
		/// </summary>
		public bool ReadOnly
		{

			// The group starts read only, so title editing must be turned on explicitly.
			get
			{
				return _readonly;
			}
			set
			{
				// set the readonly flag
				_readonly = value;
			}
		}
		/// <summary>
		/// Stores the autosize property.
		/// </summary>
		private bool autosize;
		/// <summary>
		/// Gets or sets if the SideBarGroup height follows the bottom of its child controls.
		/// </summary>
		public bool AutoSize
		{
			get
			{
				return autosize;
			}
			set
			{
				// change the autosize flag
				autosize = value;
			}
		}
		/// <summary>
		/// Gets the default size of the sidebar group.
		/// </summary>
		protected override Size DefaultSize
		{
			get{return new Size(100, 80);}
		}
		/// <summary>
		/// Stores the title property.
		/// </summary>
		private bool showtitle = true;
		/// <summary>
		/// Gets or sets the title when the showtitle property is true.
		/// </summary>
		public string Title
		{
			get{return Text;}
			set
			{	
				// if title is changing
				if(Text != value)
				{
					// change title
					Text = value;
					// invaldiate to redraw
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets or sets if the title is visible or not.
		/// </summary>
		public bool ShowTitle
		{
			get{return showtitle;}
			set
			{
				// if changing
				if(showtitle != value)
				{
					// change flag
					showtitle = value;
					// invaldiate to redraw
					Invalidate();
				}
			}
		}
		/// <summary>
		/// stores the textbox for editing.
		/// </summary>
		private TextBox textbox;

		/// <summary>
		/// The edit box is created on first use and placed inside the edit rectangle; its bounds
		/// are fixed at that moment and do not follow later resizes.
		/// </summary>
		private TextBox TextBox 
		{
			get
			{
				if(textbox == null)
				{
					// new instance
					textbox = new TextBox();
					// initialzie the text box
					textbox.Visible = false;
					textbox.BorderStyle = BorderStyle.None;
					textbox.Parent = this;
					// get the rectangle
					Rectangle rect = EditRectangle;
					// For a width of 100 the edit rectangle is (9, 3, 87, 24), which gives text
					// box bounds of (11, 8, 79, 19).
					textbox.SetBounds(rect.Left + 2, rect.Top + 5, rect.Width - 8, rect.Height - 5, BoundsSpecified.All);
					// set the font
					textbox.Font = new Font(this.Font, FontStyle.Bold);
					// add handler for lost focus
					textbox.LostFocus += new EventHandler(textbox_LostFocus);
				}
				return textbox;
			}
		}
		/// <summary>
		/// Cleans up resources in the control.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// if disposing
			if(disposing)
			{
				// remove the command
				Command = null;
				// if the text box exists
				if(textbox != null)
				{
					// dispose
					textbox.Dispose();
					// The field is cleared because the TextBox property would otherwise give back
					// the disposed box.
					textbox = null;
				}
				// remove the containing sidebar
				SideBar = null;
			}
			// call base class to finish
			base.Dispose (disposing);
		}
	
		/// <summary>
		/// Redraw the control when the text is changed.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnTextChanged(EventArgs e)
		{
			// call base class
			base.OnTextChanged (e);
			// invaldiate to redraw
			Invalidate();
		}

		/// <summary>
		/// Store title changing event handler.
		/// </summary>
		private EventHandler titleChangingHandler;
		/// <summary>
		/// Raised when the title is changing.
		/// </summary>
		public event EventHandler TitleChanging
		{
			add{titleChangingHandler =(EventHandler)Delegate.Combine(titleChangingHandler, value);}
			remove{titleChangingHandler =(EventHandler)Delegate.Remove(titleChangingHandler, value);}
		}

		/// <summary>
		/// Raised from textbox_LostFocus only when the edited text differs, and always before Title
		/// changes.
		/// </summary>
		protected virtual void OnTitleChanging(EventArgs e)
		{
			// if a handler exists
			if(titleChangingHandler != null)
				// raise event
				titleChangingHandler(this, e);
		}
		/// <summary>
		/// Store title changed event handler.
		/// </summary>
		private EventHandler titleChangedHandler;
		/// <summary>
		/// Raised after the title has been changed.
		/// </summary>
		public event EventHandler TitleChanged
		{
			add{titleChangedHandler =(EventHandler)Delegate.Combine(titleChangedHandler, value);}
			remove{titleChangedHandler =(EventHandler)Delegate.Remove(titleChangedHandler, value);}
		}

		/// <summary>
		/// Raised after Title has taken the edited text.
		/// </summary>
		protected virtual void OnTitleChanged(EventArgs e)
		{
			// if a handler exists
			if(titleChangedHandler != null)
				// raise event
				titleChangedHandler(this, e);
		}

		/// <summary>
		/// Resizes the group to fit its child controls when AutoSize is set.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			// call base class
			base.OnLayout (levent);
			// if sizing to the contents
			if(AutoSize)
			{
				// start at the minimum height
				int bottom = 35;
				// find the lowest child control
				foreach(Control control in Controls)
					if(control.Bottom > bottom)
						bottom = control.Bottom;
				// set the height including the bottom padding
				Height = bottom + DockPadding.Bottom;
			}
		}

		#region SideBarGroup Custom Painting/Hit testing

        /// <summary>
		/// Rectangle that the text box lives in when visible
		/// </summary>
		private Rectangle EditRectangle
		{
			get
			{
				// This is the title hit area: 9 pixels in from the left, 4 short of the right
				// edge, and 24 pixels high starting at y = 3.
				return new Rectangle(9, 3, Width - 13, 24);
			}
		}
		/// <summary>
		/// Overrides the cursor property to change the cursor when in the title edit text box
		/// </summary>
		public override Cursor Cursor 
		{
			// The cursor is worked out on every read, so it changes to an I-beam over the title
			// without tracking mouse moves, but only while editing is allowed.
			get
			{
				// if readonly
				if(ReadOnly)
					// return base cursor
					return base.Cursor;
				// get the mouse position
				Point point = PointToClient(Control.MousePosition);
				// return the ibeam cursor for the edit rectangle
				return (EditRectangle.Contains(point))
					? Cursors.IBeam
					: base.Cursor;
			}
			set
			{
				// set the cursor
				base.Cursor = value;
			}
		}

		private bool _readonly = true;

		#region SideBarGroup two way editting, clicking on title enters edit mode
		/// <summary>
		/// Switch for determining when to show edtit indicators
		/// </summary>
		bool showingedit;
		/// <summary>
		/// Raised when the text box loses focus.
		/// </summary>
		private void textbox_LostFocus(object sender, EventArgs e)
		{
			// if the title is changing
			if(Title != textbox.Text)
			{
				// raise title changing
				OnTitleChanging(e);
				// change the text
				Title = textbox.Text;
				// raise title changed
				OnTitleChanged(e);
			}
			// turn off edit mode
			showingedit = false;
			// hide the edit box
			TextBox.Hide();
			// repaint the areas
			Invalidate(EditRectangle);
		}
		/// <summary>
		/// Custom mouse move handling for displaying edit indicators.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// call base class
			base.OnMouseMove (e);
			// if not read only
			if(ReadOnly == false)
			{
				// get the edit rectangle
				Rectangle r = EditRectangle;
				// if in the rect or already painting the indicator
				if( r.Contains(e.X, e.Y) ||  showingedit)
				{
					// show edit
					showingedit = this.TextBox.Visible || r.Contains(e.X, e.Y);
					// update 
					Invalidate(EditRectangle);
				}
			}
		}
		/// <summary>
		/// Custom mouse down handling for viewign the edit box which is a textbox control.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// call base class
			base.OnMouseDown (e);
			// if not read only
			if(ReadOnly == false)
			{
				// get the rectangle
				Rectangle r = EditRectangle;
				// if in the rectangle
				if( r.Contains(e.X, e.Y))
				{
					// turn on edit
					showingedit = true;
					// redaw indicator
					Invalidate(EditRectangle);
					// set the text
					this.TextBox.Text = this.Title;
					// show the edit box
					this.TextBox.Show();
					// convert the point to the text box
					POINT point = new POINT(e.X - TextBox.Left, 0);
					// get the character index
					int selection = (int)user32.SendMessage(new System.Runtime.InteropServices.HandleRef(this, this.TextBox.Handle), Messages.EM_CHARFROMPOS, 0, gdi32.MakeLong(point.X, point.Y));
					// set to zero if not valid
					if(selection < 0) selection = 0;
					// set the selection start to that position
					TextBox.SelectionStart = selection;
					// focus on the 
					TextBox.Focus();
				}
			}
		}
		/// <summary>
		/// Custom mouse leave handling to remove the edit indicator.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			// call base class
			base.OnMouseLeave (e);
			// if not read only
			if(ReadOnly == false)
			{
				// get showing edit 
				showingedit = TextBox.Visible;
				// redraw the edit rectangle
				Invalidate(EditRectangle);
			}
		}	
		#endregion

		#region SideBarGroup Background drawing
		/// <summary>
		/// Custom paint background for the SideBarGroup control.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// call the base class
			base.OnPaintBackground (pevent);
			// get graphics
			Graphics g = pevent.Graphics;
			// get the client rectangle
			Rectangle cr = ClientRectangle;
            // set the destination top rectangle
			Rectangle top = new Rectangle(cr.Left, cr.Top, cr.Width, 2);
            // The title strip image is used only when the title is shown, and the strip's height
            // comes from that image.
            Bitmap topimage = null;
			// if showing the title
			if(ShowTitle)
			{
				// Get enough room to fit the title image
                if (Parent.Controls.GetChildIndex(this, false) < Parent.Controls.Count - 1)
                    topimage = (Bitmap)Resources.GetSharedImage("SideBarTopTitle.png");
                else
                    topimage = (Bitmap)Resources.GetSharedImage("SideBarTopTitle.png");
                top = new Rectangle(cr.Left, cr.Top, cr.Width, topimage.Height);
			}
			// not showing the title
			else if(Parent.Controls.GetChildIndex(this, false) >= Parent.Controls.Count - 1)
                top = new Rectangle(cr.Left, cr.Top + 3, cr.Width, 2);
            // Adjust bottom offset when we don't show the shadow
            int bottomShadow = -1;
            // Get bottom image
            Bitmap bottomimage = null;
            // Both branches load the same image.
            if(Parent.Controls.GetChildIndex(this, false) == 0) {
                bottomimage = (Bitmap)Resources.GetSharedImage("SideBarBottomGroup.png");
            }
            else {
                bottomimage = (Bitmap)Resources.GetSharedImage("SideBarBottomGroup.png");
            }
            // If bottom image exists
            if (bottomimage != null)
                // draw the panel bottom image
                ImagingHelper.StretchDraw(g, 
                    Rectangle.FromLTRB(cr.Left, top.Bottom - 2, cr.Right, cr.Bottom + bottomShadow), 
                    bottomimage);
			// if the title image exists, draw it
			if(topimage != null)
				ImagingHelper.StretchDraw(g, top, topimage);
			// if showing the title text
			if(showtitle)
			{
				using(StringFormat sf = new StringFormat())
				{
					// show trimming
					sf.Trimming = StringTrimming.EllipsisCharacter;
					// align to the center
					sf.LineAlignment = StringAlignment.Center;
					// align to the left
					sf.Alignment = StringAlignment.Near;
					// all one line
					sf.FormatFlags |= StringFormatFlags.NoWrap;
					// inflate the rectangle
					top.Inflate(-9,0);
					// get bold font
					using(Font bold = new Font(this.Font, FontStyle.Bold))
					{
						// get the brush
						Brush brush = GDICache.GetSolidBrush(this.ForeColor);
						// draw the title text
						g.DrawString(this.Text, bold, brush, top, sf);
					}
				}
				// if in edit mode
				if(showingedit)
				{
					// create a dotted pen
					using(Pen pen = new Pen(Color.Black))
					{
						// set the amount of dash
						pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
						// get the edit rectangle
						Rectangle rect = EditRectangle; rect.Inflate(-1,-1);
						// if the text box is visible
						if(TextBox.Visible)
						{
							// get the brush from the text box back color
							Brush brush =  GDICache.GetSolidBrush(TextBox.BackColor);
							// draw the brush
							g.FillRectangle(brush, rect);
						}
						// draw the rectangle
						g.DrawRectangle(pen, rect);
					}
				}
			}
			else if(Parent.Controls.GetChildIndex(this, false) >= Parent.Controls.Count - 1)
			{
                // When the title is hidden, the topmost group still draws a plain top cap over the
                // separator.
                topimage = (Bitmap)Resources.GetSharedImage("SideBarTop.png");
                top = new Rectangle(cr.Left, cr.Top, cr.Width, topimage.Height);
                ImagingHelper.StretchDraw(g, top, topimage);
			}
		}
		#endregion 
		/// <summary>
		/// Stores the command.
		/// </summary>
		private ICommand command;
		/// <summary>
		/// Gets or sets the command that this control will invoke.
		/// </summary>
		[Browsable(false)]
		public ICommand Command
		{
			get{return command;}
			set
			{
				// if command is different
				if(command != value)
				{
					// if command exists
					if(command != null)
						// remove handler
						command.Updated -= new CommandEventHandler(command_Updated);
					// change command
					command = value;
					// if command exists
					if(command != null)
					{
						// initialize handler
						command.Updated += new CommandEventHandler(command_Updated);
						// invoke handler
						command_Updated(command, new CommandEventArgs(command));
					}
				}
			}
		}
        private void command_Updated(object sender, CommandEventArgs e)
        {
            // Enabled, Visible and Text all follow the command, so the command text overrides a
            // title set by hand.
            Enabled = e.Command.Enabled;
            Visible = e.Command.Visible;
            Text = e.Command.Text;
            // if a tool tip is hosted
            if (e.Command.ToolTipProvider != null)
                // set the tool tip
                e.Command.SetToolTip(this);
        }
		#endregion
	}
}
