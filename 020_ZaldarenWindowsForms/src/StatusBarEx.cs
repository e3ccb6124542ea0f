/*
 * Draws a skinned status bar panel. OnPaint stretches a shared background image over the window's
 * full size, then adds a dotted size gripper in the bottom-right corner and a separator before
 * each visible child that is not at the left edge. Background erasing is suppressed, and layout
 * changes force a repaint so separators follow moved children. WndProc lets the default hit test
 * run first, then replaces its result when the cursor is over the gripper area.
 */
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
	public class StatusBarEx : Panel
	{
		public StatusBarEx()
		{
			ForeColor = ZaldarenColors.StatusBarText;
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			Invalidate();
			base.OnLayout(levent);
		}

		protected override void OnPaint(PaintEventArgs e) 
		{
			Bitmap backimage = (Bitmap) Resources.GetSharedImage("StatusBar.png");

			RECT winrect = RECT.Empty;
			// GetWindowRect gives the whole window in screen coordinates; only its width and
			// height are used, so drawing starts at 0,0 with the full window size.
			user32.GetWindowRect(Handle, ref winrect);

			Rectangle rect = new Rectangle(0, 0, winrect.Width, winrect.Height);

			using (Zaldaren.Drawing.BufferedGraphics buffer = Zaldaren.Drawing.BufferedGraphicsManager.Current.Allocate(e.Graphics, e.ClipRectangle))
			{
				Graphics g = buffer.Graphics;
				Zaldaren.Drawing.Imaging.ImagingHelper.StretchDraw(g, rect, backimage);
				DrawGripper(g);
				
				foreach(Control c in Controls) 
				{
					// Children at Left 0 or less get no separator; the separator area is a 2-pixel
					// column straddling the child's left edge.
					if(c.Visible && c.Left > 0) 
					{
						DrawSeparator(g, new Rectangle(c.Left - 1, 0, 2, rect.Height));	
					}
				}

				buffer.Render();
			}
		}

		/// <summary>
		/// Empty because OnPaint fills the whole window, so no separate background erase is done.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{}

		/// <summary>
		/// Paints a 2x2 light square at x,y, then a 2x2 dark square one pixel up and to the left,
		/// leaving a light edge at the bottom-right of each dot.
		/// </summary>
		private static void DrawDot(Graphics g, int x, int y, Brush darkBrush, Brush lightBrush) 
		{
			Rectangle rect = new Rectangle(x, y, 2, 2);
			g.FillRectangle(lightBrush, rect);
			rect.Offset(-1, -1);
			g.FillRectangle(darkBrush, rect);
		}

		private Rectangle GripperRect 
		{
			get 
			{
				RECT winrect = RECT.Empty;
				user32.GetWindowRect(Handle, ref winrect);
				// For a 300x22 window this is (286, 10, 15, 12), so Right is 301 and the gripper
				// dots sit at x 296, 292 and 289.
				return new Rectangle(winrect.Width - 14, winrect.Height - 12, 15, 12);
			}
		}

		private void DrawGripper(Graphics g) 
		{
			Rectangle rect = this.GripperRect;

			Brush backbrush = GDICache.GetSolidBrush(Color.FromArgb(137, 146, 155));
			Brush lightbrush = GDICache.GetSolidBrush(Color.FromArgb(249, 249, 249));

			// Six dots form a triangle: three in the right column at Top, Top+4 and Top+8, two in
			// the middle at Top+4 and Top+8, and one at the left at Top+8.
			DrawDot(g, rect.Right - 5, rect.Top, backbrush, lightbrush);
			DrawDot(g, rect.Right - 5, rect.Top + 4, backbrush, lightbrush);
			DrawDot(g, rect.Right - 5, rect.Top + 8, backbrush, lightbrush);
			DrawDot(g, rect.Right - 9, rect.Top + 4, backbrush, lightbrush);
			DrawDot(g, rect.Right - 9, rect.Top + 8, backbrush, lightbrush);
			DrawDot(g, rect.Right - 12, rect.Top + 8, backbrush, lightbrush);
		}

		static void DrawSeparator(Graphics g, Rectangle r) 
		{
			using(Bitmap separator = (Bitmap) Resources.GetImage("Separator.png"))
				g.DrawImage(separator, new Rectangle(r.Left + ((r.Width - separator.Width) / 2), r.Top + ((r.Height - separator.Height) / 2), separator.Width, separator.Height), new Rectangle(0, 0, separator.Width, separator.Height), GraphicsUnit.Pixel);
		}

		private void WMNCHitTest(ref Message m) 
		{
			Point mousePoint = this.PointToClient(new Point(unchecked((int)m.LParam.ToInt64())));
			if (this.GripperRect.Contains(mousePoint)) 
				m.Result = new IntPtr(-1);
		}

		protected override void WndProc(ref Message m) 
		{
			base.WndProc (ref m);
			switch (m.Msg) 
			{
				case WMessages.WM_NCHITTEST:
					WMNCHitTest(ref m);
					break;
			}
		}
	}
}
