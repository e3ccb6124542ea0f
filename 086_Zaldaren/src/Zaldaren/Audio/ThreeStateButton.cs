/*
 * A focusable button panel with a hand cursor that paints one frame of a horizontal image strip:
 * normal, hover or pressed, depending on how many states the strip holds. The mouse handlers only
 * invalidate the control. OnPaint reads the live cursor and button state through IsMouseInControl
 * and IsMouseDown to choose the frame. Pressing the left button raises the base Click directly
 * from WndProc. The Down property can keep the pressed frame shown whatever the mouse is doing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Zaldaren.Configuration;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using Zaldaren.Audio.Controls;

namespace Zaldaren.Audio
{
	internal sealed class ThreeStateButton: System.Windows.Forms.Panel
	{
		public ThreeStateButton()
		{
			// Selectable together with TabStop lets the panel take keyboard focus like a button.
			this.SetStyle(ControlStyles.Selectable, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.Cursor = Cursors.Hand;
			this.BackColor = Color.Transparent;
			this.TabStop = true;
		}

		/// <summary>
		/// Overrides system method
		/// </summary>
		protected override CreateParams CreateParams
		{
			get 
			{
				CreateParams cp = base.CreateParams;
				cp.Style = cp.Style | 0x0000000D;
				return cp;
			}		
		}


		/// <summary>
		/// Overrides system method
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			switch(m.Msg)
			{
				case 0x14: // WM_ERASEBKGND
					// Reports the background as already erased, so the system paints nothing
					// before OnPaint.
					m.Result = new IntPtr(1);
					break;
				case 0x201: //WM_LBUTTONDOWN
					// Click is raised on press, not on release, and the message is not passed to
					// the base handler. The call goes to the base OnClick, so this class's OnClick
					// override (DoEvents and repaint) runs only through PerformClick.
					base.OnClick(EventArgs.Empty);
					break;
				default:
					base.WndProc (ref m);
					break;
			}
		}
		/// <summary>
		/// Overrides system method
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// The button disposes whichever images it holds at this point, so it owns them;
				// images replaced earlier through the setters are not disposed here.
				if (image != null)
				{
					image.Dispose();
					image = null;
				}
				if (image2 != null)
				{
					image2.Dispose();
					image2 = null;
				}
			}
			base.Dispose(disposing);
		}

		protected override Size DefaultSize
		{
			// 44 is also the image width at or below which OnPaint treats the image as a single
			// frame.
			get{return new Size(44,44);}
		}

		/// <summary>
		/// Action and Editor are stored for callers; this class's drawing and click code does not
		/// read them.
		/// </summary>
		private ThreeStateButtonAction action;
		public ThreeStateButtonAction Action
		{
			get{return action;}
			set{action = value;}
		}

		private Editor editor;
		public Editor Editor
		{
			get{return editor;}
			set{editor = value;}
		}

		private int statecount = 1;
		public int StateCount
		{
			get{return statecount;}
			set
			{
				// Values below 1 are raised to 1, which also keeps the division in OnPaint from
				// dividing by zero.
				statecount = value;
				if (statecount<1)
					statecount = 1;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Overrides system method
		/// </summary>
		protected override void OnPaint (PaintEventArgs e)
		{
			if (Image != null)
			{
				// Images wider than 44 pixels are split into StateCount equal frames. A 132-pixel
				// strip with StateCount 3 gives 44-pixel frames at x = 0, 44 and 88. The frame
				// width comes from Image even when Image2 is drawn.
				int imagestrip = image.Width > 44 ? image.Width / this.StateCount : image.Width;
				int imagestate = 0; //NORMAL
				// The hover frame (index 1) is used only when StateCount is at least 2, and the
				// pressed frame (index 2) only when StateCount is at least 3.
				if (this.IsMouseInControl && this.StateCount>=2) 
					imagestate = imagestrip;
				// Down keeps the pressed frame shown even when the mouse is elsewhere.
				if (this.IsMouseDown || this.Down)
				{
					if (this.StateCount >= 3)
						imagestate = imagestrip * 2;
				}
				// if we are in design mode, reset to NORMAL
				if (IDE.DesignMode)
				{
					imagestate = 0;
				}
				Rectangle rect = this.ClientRectangle;
				// The destination height is capped at the image height, so a taller control leaves
				// empty space below the image.
				if (rect.Height>image.Height)
					rect.Height = image.Height;
				// Image2 replaces Image only while UseImage2 is true and Image2 is set; nothing is
				// drawn from Image2 when Image is null.
				if (UseImage2 && image2!=null)
					e.Graphics.DrawImage(this.Image2, rect, imagestate, 0, imagestrip, image2.Height, GraphicsUnit.Pixel);
				else
					e.Graphics.DrawImage(this.Image, rect, imagestate, 0, imagestrip, image.Height, GraphicsUnit.Pixel);
			}
			else
			{
				// Without an Image the control is filled with the system control colour.
				e.Graphics.Clear(Color.FromKnownColor(KnownColor.Control));
			}
		}

		/// <summary>
		/// Taken from the application at construction; assigning a new provider later does not move
		/// a tooltip that is already set.
		/// </summary>
		private IToolTipProvider tooltipprovider = ZaldarenApplication.ToolTipProvider;
		public IToolTipProvider ToolTipProvider
		{
			get { return tooltipprovider; }
			set { tooltipprovider = value; }
		}

		private string tooltip = string.Empty;
		public string Tooltip
		{
			get{return tooltip;}
			set
			{
				tooltip = value;
				// In design mode the text is stored but not registered with the provider.
				if (!IDE.DesignMode)
				{
					ToolTipProvider?.SetToolTip(this, value, false);
				}
			}
		}

		private bool useimage2 = false;
		public bool UseImage2
		{
			get{return useimage2;}
			set
			{
				useimage2 = value;
				this.Invalidate();
			}
		}

		private Image image = null;
		private Image image2 = null;
		public Image Image
		{
			get{return image;}
			set{image = value;
				this.Invalidate();
			}
		}
		public Image Image2
		{
			get {return image2;}
			set 
			{
				image2=value;
				this.Invalidate();
			}
		}

		public bool IsMouseInControl
		{
			get
			{
				Point _MouseCursorPosition = MousePosition;
				// True only when the window found at the cursor is this control's own window, so a
				// child control or an overlapping window makes it false.
				return user32.WindowFromPoint(new POINT(_MouseCursorPosition)) == base.Handle;
			}
		}

		private bool down = false;
		public bool Down
		{
			get {return down;}
			set
			{
				down = value;
				this.Invalidate();
			}
		}

		private bool IsMouseDown
		{
			get
			{
				// Reads the live button state, so it is true only while the left button is held
				// down over the control.
				return IsMouseInControl && MouseButtons == MouseButtons.Left;
			}
		}
		/// <summary>
		/// Overrides system method
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);

			// Processes pending messages before requesting the repaint.
			System.Windows.Forms.Application.DoEvents();
			this.Invalidate();
		}
		/// <summary>
		/// Overrides system method
		/// </summary>
		protected override void OnMouseUp (MouseEventArgs e)
		{
			base.OnMouseUp (e);
			this.Invalidate();
		}
		/// <summary>
		/// Overrides system method
		/// </summary>
		protected override void OnMouseLeave (EventArgs e)
		{
			base.OnMouseLeave (e);
			this.Invalidate();
		}
		/// <summary>
		/// Overrides system method
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			this.Invalidate();
		}
		/// <summary>
		/// Overrides system method
		/// </summary>
		protected override void OnMouseHover (EventArgs e)
		{
			base.OnMouseHover (e);
			this.Invalidate();
		}
		/// <summary>
		/// Public access to OnClick
		/// </summary>
		public void PerformClick()
		{
			// Goes through this class's override, unlike the click raised from WndProc.
			OnClick (EventArgs.Empty);
		}
	}
}
