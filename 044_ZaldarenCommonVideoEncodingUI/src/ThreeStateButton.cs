using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Zaldaren;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Configuration;

namespace Zaldaren.Common.Video.Encoding.UI
{
	/// <summary>
	/// A button drawn from a horizontal sprite strip: normal, hover and pressed states side by
	/// side, with disabled drawn as a greyscale of the current state.
	/// </summary>
	internal class ThreeStateButton : Panel
	{
		private ThreeStateButtonAction action;
		private Video video;
		private bool useimage2; // determins whether to use Image2 or Image for painting
		private bool down; // if other conditions are met, draws the control in the down state

		// StateCount defaults to 1, this is correct for push buttons
		private int statecount = 1;
		
		// *Image* and *Image2* members
		// ImageState checks to see which state is needed
		// when painting. Two image properties are used,
		// so you can change which image is tested for
		// conditions and which is drawn. This is used
		// for custom definition states.
		private Image image;
		private Image image2;


		/// <summary>
		/// Initializes a new instance of the ThreeStateButton class.
		/// </summary>
		public ThreeStateButton ()
		{
			// set style flags
			this.SetStyle(ControlStyles.Selectable, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);

			this.Cursor = Cursors.Hand;
			this.BackColor = Color.Transparent;

			//set tab stop
			TabStop = true;
		}
		

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.Style |= 13;
				return cp;
			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			// only dispose managed resources
			if (disposing)
			{
				// dispose the images
				if (image != null)
				{
					// Disposing the control also disposes any images assigned to it, so an image
					// shared with other controls must not be assigned here.
					image.Dispose();
					image = null;
				}
				if (image2 != null)
				{
					// dispose the image
					image2.Dispose();
					image2 = null;
				}
			}
			
			// baseclass
			base.Dispose (disposing);
		}

		// Set the default size of the transparent button
		protected override Size DefaultSize
		{
			get
			{
				return new Size(44, 44);
			}
		}

		public ThreeStateButtonAction Action
		{
			get { return action; }
			set { action = value; }
		}

		public Video Video
		{
			get { return video; }
			set { video = value; }
		}

		/// <summary>
		/// Sets the number of states contained in the sprite.
		/// </summary>
		public int StateCount
		{
			get
			{
				return statecount;
			}
			set
			{
				statecount = value;
				// Values below 1 are raised to 1, so the division in OnPaint never divides by
				// zero.
				if (statecount < 1)
				{
					statecount = 1; // there will always be one state at a minimum;
				}
				Invalidate();
			}
		}


		/// <summary>
		/// Override the onpaint event
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Draws the control based on the state of the button
			// determining which state is done by testing the
			// mouse coordinates over the control and looking
			// at the mouse state.

			if ( Image != null ) 
			{
				// Determine the width of a single state
				// in the sprite. When the image is wider
				// than 44px, the states lie side by side,
				// so we divide the width by the state count.
				int spriteWidth = ((image.Width > 44) ? image.Width / StateCount : image.Width);

				// Despite its name, this is the horizontal source offset into the strip.
				int yoffset = 0;

				if ( IsMouseInControl && StateCount >= 2 ) 
					yoffset = spriteWidth ;

				// Pressed is checked after hover so that it wins when both hold. Down forces the
				// pressed look without a mouse press.
				if ( IsMouseDown || Down ) 
				{
					if ( StateCount >= 3 ) 
						yoffset = spriteWidth * 2 ;
				}
				// The designer always shows the first state, whatever the mouse is doing.
				if ( IDE.DesignMode )
					yoffset = 0 ;

				Rectangle rect = this.ClientRectangle ;
	
				// The height is clipped to the image so a taller control does not stretch the
				// sprite vertically.
				if ( rect.Height > image.Height ) 
					rect.Height = image.Height ;
	

				
				using ( ImageAttributes ia = new ImageAttributes() ) 
				{
					// If the control is disabled set
					// the imgattribs to apply a 
					// greyscale
					if ( !Enabled ) 
					{
						// Each output channel takes the weights 0.3, 0.59 and 0.11 from red, green
						// and blue, which gives a grey image while alpha is kept.
						ColorMatrix cmGray = new ColorMatrix(
							new float[][]{
										 new float[]{0.3f,0.3f,0.3f,0,0},
										 new float[]{0.59f,0.59f,0.59f,0,0},
										 new float[]{0.11f,0.11f,0.11f,0,0},
										 new float[]{0, 0, 0, 1, 0},
										 new float[]{0, 0, 0, 0, 1},
										 new float[]{0, 0, 0, 0, 0, 1}
									 }
							);

						ia.SetColorMatrix(cmGray);
					}

					// Image2 is drawn with the size of the state taken from Image, so both strips
					// should share the same layout.
					if ( useimage2 && image2 != null ) 
					{
						e.Graphics.DrawImage(Image2, rect, yoffset, 0, spriteWidth, image2.Height, GraphicsUnit.Pixel, ia);
					}
					else 
					{
						e.Graphics.DrawImage(Image, rect, yoffset, 0, spriteWidth, image.Height, GraphicsUnit.Pixel, ia);
					}
				}
			}
			else 
			{
				// Clear the button if there is no image
				e.Graphics.Clear(Color.FromKnownColor(KnownColor.Control));
			}
		}
		/// <summary>
		/// Determines whether to use image or image2 when drawing the image
		/// </summary>
		public bool UseImage2
		{
			get { return useimage2; }
			set
			{
				useimage2 = value;
				Invalidate();
			}
		}
		
		/// <summary>
		/// Property provided to see if the mouse is within client bounds.
		/// </summary>
		public bool IsMouseInControl
		{
			get
			{
				// The test compares the window under the cursor with this handle, so it fails
				// while another window covers the button.
				POINT p = new POINT (System.Windows.Forms.Control.MousePosition);
				IntPtr wnd = user32.WindowFromPoint (p);
				return (wnd == Handle);
			}
		}

		/// <summary>
		/// Determines whether to draw the button in the down state or not
		/// </summary>
		public bool Down
		{
			get { return down; }
			set
			{
				down = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Property provided to see if the mouse is down over the control.
		/// </summary>
		protected bool IsMouseDown
		{
			get
			{
				return IsMouseInControl && (MouseButtons == MouseButtons.Left);
			}
		}

		/// <summary>
		/// OnClick event
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);

			// Pending messages are pumped before repainting so the pressed state can clear first.
			Application.DoEvents();
			Invalidate();
		}

		/// <summary>
		/// OnMouseDown event
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
		
			Invalidate();
		}

		/// <summary>
		/// OnMouseUp event
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
		
			Invalidate();
		}

		/// <summary>
		/// OnMouseLeave event occurs when mouse leaves client bounds.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			Invalidate();
		}

		/// <summary>
		/// OnMouseMove event redraws button.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			Invalidate();
		}

		/// <summary>
		/// OnMouseHover event redraws control
		/// </summary>
		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
			Invalidate();
		}

		/// <summary>
		/// Gets and Sets the image
		/// </summary>
		public Image Image
		{
			get { return image; }
			set
			{
				image = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Get and Sets the image2
		/// </summary>
		public Image Image2
		{
			get { return image2; }
			set
			{
				image2 = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Provides the ability to simulate clicking the button.
		/// </summary>
		public void PerformClick()
		{
			OnClick(EventArgs.Empty);
		}

	}
}
