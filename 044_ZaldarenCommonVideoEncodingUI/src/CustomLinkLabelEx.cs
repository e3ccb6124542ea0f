/*
 * Paints a focusable, link-style label on a panel: an optional image at the left edge, then
 * single-line text offset by LeftMargin. An ICommand can be bound to it; the command's Updated
 * event copies its enabled state, visibility, text and tooltip into the control. A click, Space or
 * Enter runs the command's Execute. Hover is found by testing the mouse against the
 * image-plus-text area, and WndProc repaints on focus and mouse messages so hover color and
 * underline follow the pointer. With AutoSize on, the width follows the measured text but stops at
 * the parent's right edge.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;

using Zaldaren.Windows.Forms;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Drawing;

namespace Zaldaren.Common.Video.Encoding.UI
{
	public class CustomLinkLabelEx : Panel, ICommandControl
	{
		public CustomLinkLabelEx()
		{
			// UserPaint, AllPaintingInWmPaint and DoubleBuffer together send all drawing through
			// OnPaint into an off-screen buffer. Selectable lets the control take focus, so
			// ProcessCmdKey and the focus cue can apply.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.Selectable, true);
			
			base.BackColor = Color.Transparent;
		}

		#region Command

		ICommand command;

		[Browsable(false)]
		public ICommand Command
		{
			get { return command; }
			set
			{
				if(command != value)
				{
					if(command != null)
					{
						// Detach from the old command first, or its later updates would keep
						// changing this control.
						command.Updated -= new CommandEventHandler(command_Updated);
					}

					command = value;

					if(command != null)
					{
						command.Updated += new CommandEventHandler(command_Updated);
						// bit of a hack, but it's needed to update immediately
						command_Updated(command, new CommandEventArgs(command));
					}
				}
			}
		}
		#endregion

		#region Image

		/// <summary>
		/// Width in pixels set aside for the image; text is drawn and measured starting at this
		/// offset.
		/// </summary>
		private int leftmargin = 23;

		[Category("Layout")]
		public int LeftMargin
		{
			get { return leftmargin; }
			set
			{
				if(leftmargin != value)
				{
					leftmargin = value;
					RecalcWidth();
					Invalidate();
				}
			}
		}

		Image image;

		[Category("Appearance")]
		public Image Image
		{
			get
			{
				// An explicit image takes priority; the command's image is only a fallback.
				if(image == null && Command != null)
					return Command.Image;

				return image;
			}
			set
			{
				if(image != value)
				{
					if(image != null)
					{
						image.Dispose();
					}
					// The old image is disposed and a clone is stored. The control then owns its
					// own copy, and the caller's image is never disposed here.
					image = value != null ? (Image)value.Clone() : null;
					Invalidate();
				}
			}
		}
		#endregion

		#region Colors
		private Color textColor = ZaldarenColors.LinkColor;
		private Color hoverTextColor = ZaldarenColors.LinkColor;
		private Color disabledTextColor = SystemColors.GrayText;

		public Color TextColor
		{
			get { return textColor; }
			set { textColor = value; }
		}

		public Color HoverTextColor
		{
			get { return hoverTextColor; }
			set { hoverTextColor = value;}
		}

		public Color DisabledTextColor
		{
			get { return disabledTextColor; }
			set { disabledTextColor = value; }
		}
		#endregion

		private bool autosize = true;

		[Browsable(true)]
		public bool AutoSize
		{
			get { return autosize; }
			set
			{
				if(autosize != value)
				{
					autosize = value;
					RecalcWidth();
					Invalidate();
				}
			}
		}

		#region Disabled image

		private bool drawDisabledImage = true;

		public bool DrawDisabledImage
		{
			get { return drawDisabledImage; }
			set { drawDisabledImage = value; }
		}
		#endregion

		protected override System.Drawing.Size DefaultSize
		{
			get
			{
				return new Size(80, 24);
			}
		}

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Assigning null goes through the setter, which unsubscribes command_Updated from
				// the command.
				Command = null;

				if (image != null)
				{
					image.Dispose();
					image = null;
				}
			}

			base.Dispose(disposing);
		}
		#endregion


		#region BackColor

		public override Color BackColor
		{
			get
			{
				// The getter always reports Transparent, whatever was passed to the setter.
				return Color.Transparent;
			}
			set
			{
				base.BackColor = value;
			}
		}
		#endregion

		#region Drawing
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			
			if (Image != null)
			{
				using (ImageAttributes attributes = new ImageAttributes())
				{
					// The first three rows of this matrix set R, G and B alike from 0.3R + 0.59G +
					// 0.11B. The disabled image is drawn in gray.
					if (!Enabled && drawDisabledImage)
					{
						ColorMatrix matrix = new ColorMatrix(new float[][]{
													new float[]{0.3f,0.3f,0.3f,0f,0f},
													new float[]{0.59f,0.59f,0.59f,0f,0f},
													new float[]{0.11f,0.11f,0.11f,0f,0f},
													new float[]{0, 0, 0, 1, 0, 0},
													new float[]{0, 0, 0, 0, 1, 0},
													new float[]{0, 0, 0, 0, 0, 1}});

						attributes.SetColorMatrix(matrix);
					}

					// The image is drawn at its own pixel size at x = 0 and centered vertically.
					// For example, a 16-pixel image in a 24-pixel control starts at y = 4.
					e.Graphics.DrawImage(Image, 
										new Rectangle(0, (Height - Image.Height) / 2, Image.Width, Image.Height), 
										0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, 
										attributes);
				}
			}
			
			{
				Rectangle rect = ClientRectangle;
				rect.X += LeftMargin;
				rect.Width -= LeftMargin;

				DrawText(e.Graphics, rect);
			}
		}
		#endregion

		#region Text
		private string text = String.Empty;

		[Browsable(true)]
		public override string Text
		{
			get
			{
				// While a command is bound, its text is shown and the stored field is ignored.
				if (Command != null)
					return Command.Text;

				return text;
			}
			set
			{
				if (text != value)
				{
					text = value;
					RecalcWidth();
					Invalidate();
				}
			}
		}
		#endregion

		private LinkBehavior linkbehaviour = LinkBehavior.HoverUnderline;

		[Browsable(true)]
		public LinkBehavior LinkBehavior
		{
			get { return linkbehaviour; }
			set
			{
				if (linkbehaviour != value)
				{
					linkbehaviour = value;
					Invalidate();
				}
			}
		}

		#region Key processing
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Space and Enter act as a click, and through OnClick they run the bound command.
			if (keyData == Keys.Space || keyData == Keys.Enter)
			{
				InvokeOnClick(this, EventArgs.Empty);
				return true;
			}
			else
				return base.ProcessCmdKey(ref msg, keyData);
		}
		#endregion

		#region Cursor

		private void UpdateCursor()
		{
			bool inControl = IsMouseInControl;
			if (inControl && Cursor != Cursors.Hand)
				Cursor = Cursors.Hand;

			if (!inControl && Cursor != Cursors.Default)
				Cursor = Cursors.Default;
		}
		#endregion

		#region Width calcs
		/// <summary>
		/// Returns without changing anything when AutoSize is off. Otherwise the width is text
		/// width plus LeftMargin plus 6. For example, text 50 wide with margin 23 gives 79. With a
		/// parent whose right edge is 70 and Left at 10, the limit is 60, so Width becomes 60.
		/// </summary>
		private void RecalcWidth()
		{
			if (!autosize)
				return;
			
			Size textSize = TextSize.ToSize();
			
			int newWidth = textSize.Width + LeftMargin + 6;
			if (Parent != null)
			{
				// ensure new width does not go past parents right edge
				int maxWidth = Parent.ClientRectangle.Right - Left;
				// The lower bound keeps room for the margin even with empty text.
				int width1 = Math.Max(newWidth, LeftMargin + 6);
				Width = Math.Min(width1, maxWidth);
			}
			else
				Width = Math.Max(newWidth, LeftMargin + 6);
		}
		#endregion

		#region Window message handling

		/// <summary>
		/// The WndProc method of the control.
		/// </summary>
		/// <param name="m">The Windows Message to process.</param>
		protected override void WndProc(ref Message m)
		{
			Messages msg = (Messages)m.Msg;

			switch (msg)
			{
				// Returning 1 reports the background as erased, so Windows does not paint it. All
				// drawing happens in OnPaint.
				case Messages.WM_ERASEBKGND:
					m.Result = new IntPtr(1);
					return;
				case Messages.WM_SETFOCUS:
				case Messages.WM_KILLFOCUS:
				case Messages.WM_MOUSEMOVE: // occurs when mouse is moved
				case Messages.WM_MOUSELEAVE:
					// The hover state can change with any of these messages. The cursor and the
					// text color or underline are refreshed each time.
					UpdateCursor();

					Invalidate();	// redraw, hover has changed
					break;
			}

			base.WndProc(ref m);
		}
		#endregion

		#region DrawText
		protected void DrawText(Graphics g, Rectangle rect)
		{
			Color textColor;
			// Disabled takes priority over hover, so a disabled link never shows the hover color.
			if (!Enabled)
				textColor = disabledTextColor;
			else if (IsMouseInControl)
				textColor = hoverTextColor;
			else
				textColor = this.textColor;

			// Underline shows while hovering under HoverUnderline, or at all times under
			// AlwaysUnderline.
			if ((IsMouseInControl && LinkBehavior == LinkBehavior.HoverUnderline) || LinkBehavior == LinkBehavior.AlwaysUnderline)
			{
				using (Font underlineFont = new Font(Font.Name, Font.Size, FontStyle.Underline))
				{
					// gdi32.DrawText works on a raw device context. The hdc is always released in
					// finally so the Graphics can be used again.
					IntPtr hdc = g.GetHdc();
					try
					{
						gdi32.DrawText(hdc, Text, underlineFont, textColor, rect, DrawTextFlags.DT_VCENTER | DrawTextFlags.DT_SINGLELINE | DrawTextFlags.DT_LEFT | DrawTextFlags.DT_ELLIPSIS);
					}
					finally
					{
						g.ReleaseHdc(hdc);
					}
				}
			}
			else
			{
				IntPtr hdc = g.GetHdc();
				try
				{
					gdi32.DrawText(hdc, Text, Font, textColor, rect, DrawTextFlags.DT_VCENTER | DrawTextFlags.DT_SINGLELINE | DrawTextFlags.DT_LEFT | DrawTextFlags.DT_ELLIPSIS);
				}
				finally
				{
					g.ReleaseHdc(hdc);
				}
			}

			if (Focused && ShowFocusCues)
			{
				// The focus rectangle starts 4 pixels left of the text area and is sized from the
				// measured text. With text 13 high in a 24-pixel control, Y = (24 - 13) / 2 - 1 =
				// 4 and its height is 15.
				SizeF size_text = TextRenderer.MeasureText(Text, Font);

				Rectangle rc = rect;
				rc.X = rc.X - 4;
				rc.Width = size_text.ToSize().Width - 4;
				rc.Height = size_text.ToSize().Height + 2;
				rc.Y = (rect.Height - size_text.ToSize().Height) / 2 - 1;
				ControlPaint.DrawFocusRectangle(g, rc);
			}
		}
		private SizeF TextSize
		{
			get
			{
				SizeF s = TextRenderer.MeasureText(Text, Font);
				return s;
			}
		}
		#endregion

		#region Util
		public bool IsMouseInControl
		{
			get
			{
				POINT pnt = new POINT(System.Windows.Forms.Control.MousePosition);
				// Reports false at once when another window lies under the cursor, such as a
				// control placed above this one.
				bool mouseInControl = user32.WindowFromPoint(pnt) == this.Handle;
				if (!mouseInControl)
					return false;

				Size textSize = TextSize.ToSize();

				// The hit area covers the margin plus the text, vertically centered, so empty
				// space to the right of the text does not count as hover.
				Rectangle rect = new Rectangle(ClientRectangle.Left, ClientRectangle.Top + (ClientRectangle.Height - textSize.Height) / 2, 
											textSize.Width + 3 + LeftMargin, textSize.Height);

				Point ptClient = PointToClient(pnt);
				// The mouse position is widened to a 5x5 box, which makes the hit test slightly
				// tolerant near the edges.
				return rect.IntersectsWith(new Rectangle(ptClient.X, ptClient.Y, 5, 5));
			}
		}
		#endregion
		#region OnClick
		protected override void OnClick(EventArgs e)
		{
			// The command runs before the Click event reaches its subscribers.
			if (Command != null)
				Command.Execute(this);

			base.OnClick(e);
		}
		#endregion

		private void command_Updated(object sender, CommandEventArgs e)
		{
			Enabled = e.Command.Enabled;
			Visible = e.Command.Visible;
			// Setting Text stores the command's text and recalculates the width when the text
			// changes, even though the getter already reads from the command.
			Text = e.Command.Text;

			// A tooltip is attached only when the command has a tooltip provider.
			if (command.ToolTipProvider != null)
				e.Command.SetToolTip(this);

			Invalidate();
		}
	}
}
