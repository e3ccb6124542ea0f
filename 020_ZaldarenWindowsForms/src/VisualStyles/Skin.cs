/*
 * Replaces the frame of a top-level window by subclassing its window procedure: the new procedure
 * takes over non-client sizing, painting, hit testing and caption-button clicks, and also paints
 * the client background. Setting Handle is the entry point. It gives any previously attached
 * window its old procedure back, creates the caption buttons once, removes the visual style from
 * the frame and installs WndProc. It keeps the old procedure so unhandled messages and
 * WM_NCDESTROY go back to it. The frame uses fixed static metrics, so the drawn frame, the
 * client-area calculation and the hit-test zones all agree. Client painting fills a light vertical
 * gradient and then raises Paint, and WM_CTLCOLORSTATIC replies let child static controls show
 * that background.
 */
using System;

using Zaldaren;
using Zaldaren.Win32;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using Microsoft.Win32;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;

using Zaldaren.Runtime.InteropServices;
using DCXFlags = Zaldaren.Runtime.InteropServices.DCX;
using HWND = System.IntPtr;
using HDC = System.IntPtr;
using HRGN = System.IntPtr;

using Brushes = System.Drawing.Brushes;
using Rectangle = System.Drawing.Rectangle;
namespace Zaldaren.Windows.Forms.VisualStyles
{
	/// <summary>
	/// Serves one window at a time; a Skin is built from a Form or from a raw window handle, and
	/// both paths go through the Handle setter.
	/// </summary>
	public class Skin:IDisposable
	{
		/// <summary>
		/// The close button also acts as the marker that the button set exists: the Handle setter
		/// creates all five buttons only while it is null. Its Visible value also gates the
		/// minimize and maximize buttons in UpdateStyles.
		/// </summary>
		private CaptionButton closebutton;
		private CaptionButton maxbutton;

		private CaptionButton minbutton;

		/// <summary>
		/// Shares the maximize button's X position; WMSysCommand switches visibility between the
		/// two on maximize and restore.
		/// </summary>
		private CaptionButton restorebutton;

		/// <summary>
		/// Placed left of the minimize button when that is visible, otherwise left of the close
		/// button; releasing it calls OnBetaButtonClicked.
		/// </summary>
		private CaptionButton betabutton;

		/// <summary>
		/// Holds the five caption buttons in creation order. Drawing, hit testing and hover
		/// tracking iterate this list, so the first visible button whose bounds contain a point
		/// wins the hit test.
		/// </summary>
		private ArrayList captionbuttons = new ArrayList();
		/// <summary>
		/// The procedure replaced by the Handle setter. Unhandled messages are forwarded to it, and
		/// it is written back when the handle changes and on WM_NCDESTROY.
		/// </summary>
		HWND oldWndProc = IntPtr.Zero;
		/// <summary>
		/// Held in a field so the delegate given to native code stays reachable while the window
		/// can call it; it is created once and reused across handle changes.
		/// </summary>
		Win32WndProc newWndProc;
		bool aero;
		/// <summary>
		/// IMessageFilter instances asked in insertion order at the start of WndProc, before any
		/// built-in handling.
		/// </summary>
		private ArrayList filters = new ArrayList();
		/// <summary>
		/// Title font family; the static constructor switches it to a preferred family if that one
		/// is installed.
		/// </summary>
		protected static string titlefontname = "Arial";
		private Icon icon;
		/// <summary>
		/// Frame metrics in pixels, set once in the static constructor: border 3, caption 29,
		/// resize-corner band 16 and size-grip square 18. WMNCCalcSize, PaintNC, DrawTitleBarText
		/// and CalcHitTest all read them.
		/// </summary>
		static readonly int borderwidth;
		static readonly int captionheight;
		static readonly int cornerwidth;
		static readonly int gripwidth;

		/// <summary>
		/// Adding a filter that is already registered does nothing, so each filter is asked at most
		/// once per message.
		/// </summary>
		public void AddMessageFilter(IMessageFilter filter)
		{
			if(!filters.Contains(filter))
				filters.Add(filter);
		}

		/// <summary>
		/// Removing a filter that was never added leaves the list unchanged.
		/// </summary>
		public void RemoveMessageFilter(IMessageFilter filter)
		{
			filters.Remove(filter);
		}

		static Skin()
		{
			// Normally we would use SystemMetrics.WindowsBorderWidth
			// and SystemMetrics.CaptionHeight to get the dimension values,
			// but it seems to be unstable so just these fixed values for now.
			borderwidth = 3;
			captionheight = 29;
			cornerwidth = 16;
			gripwidth = 18;

			// Checked once, when the type is first used, so a font installed later is not picked
			// up.
			if(Fonts.IsInstalled("Segoe UI"))
			{
				titlefontname = "Segoe UI";
			}
		}

		/// <summary>
		/// Sampled at construction and refreshed when a framed window receives
		/// WM_DWMCOMPOSITIONCHANGED.
		/// </summary>
		public bool Aero
		{
			get
			{
				return aero;
			}
		}

		/// <summary>
		/// Frame palette; each Draw method picks the active or inactive variant from its active
		/// argument.
		/// </summary>
		private Color ActiveWindowFrameBorder = Color.FromArgb(152, 152, 152);
		private Color InactiveWindowFrameBorder = Color.FromArgb(204, 204, 204);
		private Color ActiveWindowFrameBackground = Color.FromArgb(222, 221, 222);
		private Color InactiveWindowFrameBackground = Color.FromArgb(240, 240, 240);
		private Color ActiveTitleBarBackgroundDark = Color.FromArgb(186, 193, 202);
		private Color ActiveTitleBarBackgroundLight = Color.FromArgb(233, 238, 247);
		private Color InactiveTitleBarBackgroundDark = Color.FromArgb(221, 224, 229);
		private Color InactiveTitleBarBackgroundLight = Color.FromArgb(244, 247, 251);
		private Color ActiveTitleBarBorder = Color.FromArgb(172, 175, 183);
		private Color InactiveTitleBarBorder = Color.FromArgb(182, 181, 181);
		private Color TitleBarText = Color.FromArgb(92, 98, 106);
		private Color InactiveTitleBarText = Color.FromArgb(138, 138, 138);
		/// <summary>
		/// When false, WndProc forwards every message to the old procedure and the PaintTo
		/// overloads draw nothing.
		/// </summary>
		private bool enabled = true;

		/// <summary>
		/// 16x16 icon slot just inside the border, at (6, 8) with a border of 3. DrawIcon paints
		/// into it and CalcHitTest maps it to HTSYSMENU.
		/// </summary>
		private Rectangle iconrect = new Rectangle(borderwidth + 3, borderwidth + 5, 16, 16);

		/// <summary>
		/// Set from WM_NCACTIVATE; PaintNC passes it to DrawNC, so it selects the palette for the
		/// whole frame.
		/// </summary>
		internal bool active = true;

		/// <summary>
		/// Shared by both public constructors; it samples the OS window style before any handle is
		/// attached.
		/// </summary>
		Skin()
		{
			this.aero = Zaldaren.Win32.OS.WindowStyle == Zaldaren.Win32.WindowStyle.Aero ? true : false;
		}

		/// <summary>
		/// Reading form.Handle makes Windows Forms create the handle if it does not exist yet;
		/// subclassing then happens in the Handle setter.
		/// </summary>
		public Skin(Form form):this()
		{
			if(form == null)
			{
				throw new ArgumentNullException("form");
			}

			Handle = form.Handle;
		}

		/// <summary>
		/// Derives caption-button visibility from GWL_STYLE. Without WS_SYSMENU no standard button
		/// shows, and minimize and maximize also need their own box bits. It requires the buttons
		/// to exist, which the Handle setter ensures before calling it.
		/// </summary>
		public void UpdateStyles()
		{
			int style = user32.GetWindowLong(handle, (int)WindowLongs.GWL_STYLE);

			closebutton.Visible = (style & (long)WindowStyles.WS_SYSMENU) != 0;
			minbutton.Visible = closebutton.Visible &&
				(style & (long)WindowStyles.WS_MINIMIZEBOX) != 0;
			maxbutton.Visible = closebutton.Visible &&
				(style & (long)WindowStyles.WS_MAXIMIZEBOX) != 0;
			// Restore starts hidden; WMSysCommand shows it once the window is maximized.
			restorebutton.Visible = false;

			// Keeps the instance reachable until the native calls above have returned.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Hides the close button when the system menu's Close item is disabled or grayed, or when
		/// GetMenuState returns -1 because the item is missing. DrawButtons calls this before every
		/// button repaint.
		/// </summary>
		void CheckCloseButton()
		{
			if(closebutton != null)
			{
				HWND menu = user32.GetSystemMenu(new HandleRef(this, handle), false);
				uint state = user32.GetMenuState(
					menu, SystemCommands.SC_CLOSE, MenuFlags.MF_BYCOMMAND);
				closebutton.Visible = (state & (uint)MenuFlags.MF_DISABLED) == 0 &&
					(state & (uint)MenuFlags.MF_GRAYED) == 0 && state != unchecked((uint)-1);
			}

			GC.KeepAlive(this);
		}

		public HWND Handle
		{
			get
			{
				return handle;
			}
			set
			{
				// Assigning the same handle does nothing, so one window is never subclassed twice.
				if(handle != value)
				{
					// The previously attached window gets its own procedure back before the skin
					// moves to the new one.
					if(handle != IntPtr.Zero &&
						oldWndProc != IntPtr.Zero)
					{
						user32.SetWindowLongW(
							handle, Win32Constants.GWL_WNDPROC, oldWndProc);
					}

					handle = value;

					// Buttons are created only on the first attach and are reused for later
					// handles.
					if(closebutton == null)
					{
						captionbuttons.Add(
							closebutton = new CaptionButton(
							this, CaptionButtonStyle.Close));
						captionbuttons.Add(
							maxbutton = new CaptionButton(
							this, CaptionButtonStyle.Maximize));
						captionbuttons.Add(
							minbutton = new CaptionButton(
							this, CaptionButtonStyle.Minimize));
						captionbuttons.Add(
							restorebutton = new CaptionButton(
							this, CaptionButtonStyle.Restore));
                        captionbuttons.Add(
                            betabutton = new BetaButton(
                                this, CaptionButtonStyle.Beta));
					}

						if(Theme.ThemesEnabled)
						{
							// We don't want the caption no close X buttons
							// to be drawn by the Windows XP common visual
							// style, so we disable it:
							uxtheme.SetWindowTheme(
								handle, string.Empty, string.Empty);
						}

						// Ghosting is turned off for the whole process, not just this window, so
						// the system does not put a substitute frame over a window that stops
						// responding.
						if(OS.IsWinXPOrAbove)
						{
							user32.DisableProcessWindowsGhosting();
						}

						// Runs before the procedure is swapped, so the buttons already have their
						// visibility when the new WndProc first paints.
						UpdateStyles();

						if(newWndProc == null)
						{
							newWndProc = new Win32WndProc(WndProc);
						}

						// SetWindowLongW returns the previous procedure, which is kept for
						// forwarding. This comes last so the handler finds buttons and styles
						// ready.
						oldWndProc = (IntPtr)user32.SetWindowLongW(
							handle, Win32Constants.GWL_WNDPROC, newWndProc);

					GC.KeepAlive(this);
				}
			}
		}

		public Skin(HWND handle):this()
		{
			Handle = handle;
		}

		/// <summary>
		/// Paints in three layers: a solid dark fill, then a vertical gradient from transparent to
		/// the light colour shaped by a four-point blend, then a one-pixel border along the bottom
		/// row.
		/// </summary>
		public void DrawTitleBarBackground(
			Graphics graphics, Rectangle bounds, bool active)
		{
			using(SolidBrush solidBrush = new SolidBrush(active ?
				ActiveTitleBarBackgroundDark :
				InactiveTitleBarBackgroundDark))
			{
				graphics.FillRectangle(solidBrush, bounds);
			}

			using(LinearBrush linearBrush = new LinearBrush(bounds, Color.Transparent,
				active ?
				ActiveTitleBarBackgroundLight :
				InactiveTitleBarBackgroundLight,
				LinearGradientMode.Vertical))
			{
				// Blend factors weight the light end colour: 90% at the top, 50% at 20% of the
				// height, fully transparent at 30%, then back to full light at the bottom. This
				// gives a bright top band, a dark middle and a lighter lower part.
				Blend blend = new Blend(4);
				blend.Positions[0] = 0.0f;
				blend.Factors[0] = .9f;
				blend.Positions[1] = 0.2f;
				blend.Factors[1] = .5f;
				blend.Positions[2] = 0.3f;
				blend.Factors[2] = 0.0f;
				blend.Positions[3] = 1.0f;
				blend.Factors[3] = 1.0f;
				linearBrush.Brush.Blend = blend;
				graphics.FillRectangle(linearBrush.Brush, bounds);
			}

			using(Pen mainWindowBorderPen = new Pen(
				active ? ActiveTitleBarBorder :
				InactiveTitleBarBorder))
			{
				// Bottom is one past the last row, so Bottom - 1 keeps the line inside the bounds.
				graphics.DrawLine(mainWindowBorderPen,
					bounds.X, bounds.Bottom - 1,
					bounds.Right - 1, bounds.Bottom - 1);
			}
		}

		/// <summary>
		/// Draws the window title in the caption band, vertically centred and ellipsized, between
		/// the icon slot and the leftmost visible caption button. Each registered-trademark sign is
		/// drawn separately in a smaller, raised font. To do that, the text is split and a
		/// rectangle is advanced by measured widths.
		/// </summary>
		void DrawTitleBarText(Graphics graphics, Rectangle bounds, bool active)
		{
			string text = Text;

			if(text != null && text.Length > 0)
			{
				using(StringFormat format = new StringFormat())
				{
					format.Trimming = StringTrimming.EllipsisCharacter;
					format.FormatFlags = StringFormatFlags.NoWrap;
					format.LineAlignment = StringAlignment.Center;
					TextFormatFlags textFlags = 
						TextFormatFlags.SingleLine | 
						TextFormatFlags.EndEllipsis | 
						TextFormatFlags.HorizontalCenter;

					// The text stops at the X of the leftmost visible button; with no button
					// visible it may use the full width.
					int maxWidth = bounds.Width;

					// Exclude caption buttons from text rect
					foreach(CaptionButton captionButton in captionbuttons)
					{
						if(captionButton.Visible)
						{
							maxWidth = Math.Min(
								maxWidth, captionButton.Bounds.X);
						}
					}

					// Text starts 6 pixels past the border, which is 9 with a border of 3, and
					// another 16 pixels later when the icon is shown, which gives 25.
					int left = 6 + borderwidth;

					if(ShowIcon)
						left += 16;

						// The height is the caption height, so the text centres in the 29-pixel
						// band and not in the whole bounds.
						Rectangle textBounds = new Rectangle(
							left,
							0,
							maxWidth - left,
							captionheight);
					graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
					Rectangle rect = new Rectangle(textBounds.X, textBounds.Y, textBounds.Width, textBounds.Height);
					// Shifted down 2 pixels; the trademark branch raises and lowers this same
					// rectangle to place the smaller sign.
					rect.Offset(0, 2);
					using (Brush bg = new SolidBrush(active ? TitleBarText : InactiveTitleBarText))
					{
						int symbolpos = text.IndexOf("®");
						if (symbolpos == -1)
						{
							using (Font cfont = new Font(titlefontname, 10, System.Drawing.FontStyle.Regular, GraphicsUnit.Point))
							{
								graphics.DrawString(text, cfont, bg, rect, format);
							}
						}
						else
						{
							using (Font cfont = new Font(titlefontname, 10, System.Drawing.FontStyle.Regular, GraphicsUnit.Point))
							{
								char[] splitter = { '®' };
								// Split returns one more piece than there are signs, so a sign is
								// drawn after every piece except the last. For example, "A®B"
								// gives "A" and "B": A is drawn, then the sign, then B.
								string[] inputs = text.Split(splitter);
								for (int i = 0; i < inputs.Length; i++)
								{
									graphics.DrawString(inputs[i], cfont, bg, rect, format);
									if (i != inputs.Length - 1)
									{
										// Moves right by the piece's measured width minus 7 and up
										// 2 for the 7-point sign. After the sign it moves right by
										// the sign's measured width minus 3 and back down 2.
										SizeF s = TextRenderer.MeasureText(inputs[i], cfont, rect.Size, textFlags);
										using (Font regmark = new Font(titlefontname, 7, System.Drawing.FontStyle.Regular, GraphicsUnit.Point))
										{
											rect.Offset((int)Math.Floor(s.Width)-7, -2);
											graphics.DrawString("®", regmark, bg, rect, format);
											s = TextRenderer.MeasureText("®", regmark, rect.Size, textFlags);
											rect.Offset((int)s.Width -3, 2);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only windows without WS_EX_DLGMODALFRAME show an icon. This also decides the text indent
		/// and whether the icon slot hit-tests as the system menu.
		/// </summary>
		bool ShowIcon
		{
			get
			{
				ExtendedWindowStyles styles = (ExtendedWindowStyles)user32.GetWindowLong(
					handle, (int)WindowLongs.GWL_EXSTYLE);

				return (styles & ExtendedWindowStyles.WS_EX_DLGMODALFRAME) ==
					0;
			}
		}
		/// <summary>
		/// Prefers the application-wide 16-pixel image, swapped for the faded InactiveIcon when the
		/// frame is inactive. Otherwise it uses the window's own icon at 16x16, drawn the same in
		/// both states.
		/// </summary>
		void DrawIcon(Graphics graphics, Rectangle bounds, bool active)
		{
			if (ShowIcon )
			{ 
				if (ZaldarenApplication.Icon16 != null)
				{ 
						if (active)
							graphics.DrawImage(ZaldarenApplication.Icon16, iconrect);
						else
							graphics.DrawImage(InactiveIcon, iconrect);

				}
	    		else if (Icon != null)
	    		{
					// A temporary 16x16 copy is drawn and disposed; the cached window icon stays
					// alive.
					using (Icon icon = new Icon (Icon, new Size (16, 16)))
						graphics.DrawIcon (icon, iconrect);
				}
			}
		}

		/// <summary>
		/// Refreshes the close button's visibility from the system menu first, then lets every
		/// button in list order paint onto the same Graphics.
		/// </summary>
		void DrawButtons (Graphics graphics, Rectangle bounds, bool active)
		{
			CheckCloseButton();
			foreach(CaptionButton button in captionbuttons)
			{
				button.Paint(graphics);
			}		
		}

		/// <summary>
		/// Builds the caption off-screen in a bitmap as wide as the window and one caption tall.
		/// Background, text, icon and buttons are layered in that order, so the buttons sit on top,
		/// and the screen gets one finished image.
		/// </summary>
		void DrawTitleBar(Graphics graphics, Rectangle bounds, bool active)
		{
			Rectangle rect = new Rectangle(bounds.Left,
				bounds.Top, bounds.Width, bounds.Top + CaptionHeight);

			using(Bitmap bitmap = new Bitmap(bounds.Width, CaptionHeight))
			{
				using(Graphics bitmapGraphics = Graphics.FromImage(bitmap))
				{
					Rectangle destRect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);

					DrawTitleBarBackground(bitmapGraphics, destRect, active );

					DrawTitleBarText(bitmapGraphics, destRect, active );

					DrawIcon(bitmapGraphics, destRect, active );

					DrawButtons(bitmapGraphics, destRect, active );
				}

				graphics.DrawImage(bitmap, rect);
			}
		}

		/// <summary>
		/// Caption first, then borders, so the rounded outline from DrawBorders lies over the
		/// caption's corners.
		/// </summary>
		void DrawNC(Graphics graphics, Rectangle bounds, bool active)
		{
			 DrawTitleBar(graphics, bounds, active);

			 DrawBorders(graphics, bounds, active);
		}

		/// <summary>
		/// Fills the left, right and bottom frame strips with the background colour. Only for a
		/// normal window (neither maximized nor minimized) it then strokes the rounded outline with
		/// an antialiased 1.4-pixel pen.
		/// </summary>
		void DrawBorders(Graphics graphics, Rectangle bounds, bool active)
		{
			if(bounds.Width <= 0 || bounds.Height <= 0)
				return;

			// Shrunk by one so the outline's right and bottom edges fall on the last column and
			// row instead of just outside the surface.
			Rectangle bounds1 = bounds;
			bounds1.Width--;
			bounds1.Height--;

			Color backColor = active ? ActiveWindowFrameBackground :
				InactiveWindowFrameBackground;

			using(SolidBrush brush = new SolidBrush(backColor))
			{
				// Left border
				graphics.FillRectangle(
					brush, 1, CaptionHeight, BorderWidth - 1,
					bounds.Height - CaptionHeight - 1);

				// Right border
				graphics.FillRectangle(
					brush,
					bounds.Width - BorderWidth, CaptionHeight,
					BorderWidth - 1, bounds.Height - CaptionHeight - 1);

				// Bottom border
				graphics.FillRectangle(brush, 1,
					bounds.Height - CaptionHeight,
					bounds.Width - 2,
					CaptionHeight - 1);
			}

			if(WindowState == FormWindowState.Normal)
			{
				using(GraphicsPath path = RegionPath(bounds1, 11, 10))
				{
					// The previous smoothing mode is restored because the Graphics is used for
					// further drawing after this.
					SmoothingMode oldSmoothingMode = graphics.SmoothingMode;
					graphics.SmoothingMode = SmoothingMode.AntiAlias;

					using(Pen borderPen = new Pen(
						active ? ActiveWindowFrameBorder :
						InactiveWindowFrameBorder, 1.4f))
					{
						graphics.DrawPath(borderPen, path);
					}

					graphics.SmoothingMode = oldSmoothingMode;
				}
			}
		}

		/// <summary>
		/// Draws six 2x2 dots in a triangle. Column i (1 to 3) holds i dots stacked upward from 6
		/// pixels above the bottom, each a dark dot drawn over a light one shifted one pixel down
		/// and right. For example, i=3 puts dots at X+8 with y at Bottom-6, Bottom-10 and
		/// Bottom-14.
		/// </summary>
		public virtual void DrawGripper(Graphics g, Rectangle bounds)
		{
			// Draw the triangular sizing grip in the lower right corner
			// of the window
			using(Brush dark = new SolidBrush(
				Color.FromArgb(112, 118, 126)))
			using(Brush light = new SolidBrush(
				Color.FromArgb(219, 221, 227)))
			{
				for (int i = 1; i <= 3; i++)
				{
					for (int j = 1; j <= i; j ++)
					{
						int x = bounds.X + 4 * (i - 1);
						int y = bounds.Bottom - 2 - 4 * j;

						g.FillRectangle(
							light, x + 1, y + 1, 2, 2);
						g.FillRectangle(
							dark, x + 0, y + 0, 2, 2);
					}
				}
			}
		}

		/// <summary>
		/// Lets a child control draw the skin's client background behind itself. The control's clip
		/// rectangle is mapped through screen coordinates into the form's client space and passed
		/// to PaintTo as the clip given to Paint handlers. Nothing is drawn if the control has no
		/// form.
		/// </summary>
		public void PaintBackground(
			Control control, Graphics g, Rectangle clipRect)
		{
			if(control == null)
			{
				throw new ArgumentNullException("control");
			}

			Form control_form = control.FindForm();

			if(control_form != null)
			{
				// We need to calculate where in the client area the
				// control is, so we can draw its correct image.
				Rectangle clientRect = control.RectangleToScreen(clipRect);
				clientRect = control_form.RectangleToClient(clientRect);

				PaintTo(g, clientRect);
			}
		}

		/// <summary>
		/// Used for WM_CTLCOLORSTATIC; the offsets shift drawing so the form's background lines up
		/// with the child's own DC origin.
		/// </summary>
		public void PaintBackground(
			HDC hDc, Rectangle destRect, float offsetX, float offsetY)
		{
			PaintTo(hDc, destRect, offsetX, offsetY);
		}

		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			}
		}

		/// <summary>
		/// Read from the window on every call, so the caption always shows the current title.
		/// </summary>
		string Text
		{
			get
			{
				return user32.GetWindowText(handle);
			}
		}

		/// <summary>
		/// Rebuilds a Windows Forms border style from raw style bits, checked in this order: no
		/// caption, thick frame, tool window, client edge, dialog frame, then FixedSingle. For
		/// example, WS_CAPTION plus WS_EX_TOOLWINDOW without WS_THICKFRAME gives FixedToolWindow.
		/// Each read queries the window twice, and several handlers read it more than once per
		/// message.
		/// </summary>
		FormBorderStyle FormBorderStyle
		{
			get
			{
				WindowStyles style = (WindowStyles)user32.GetWindowLong(Handle,
					(int)WindowLongs.GWL_STYLE);
				ExtendedWindowStyles exStyle = (ExtendedWindowStyles)user32.GetWindowLong(
					Handle, (int)WindowLongs.GWL_EXSTYLE);

				bool sizable = (style & WindowStyles.WS_THICKFRAME) != 0;
				bool toolWindow = (exStyle & ExtendedWindowStyles.WS_EX_TOOLWINDOW) != 0;

				if ((style & WindowStyles.WS_CAPTION) == 0) return FormBorderStyle.None;
				if (sizable) return toolWindow ? FormBorderStyle.SizableToolWindow : FormBorderStyle.Sizable;

				if(toolWindow)
					return FormBorderStyle.FixedToolWindow;

			    if ((exStyle & ExtendedWindowStyles.WS_EX_CLIENTEDGE) != 0) 
					return FormBorderStyle.Fixed3D;

				if ((exStyle & ExtendedWindowStyles.WS_EX_DLGMODALFRAME) != 0) 
					return FormBorderStyle.FixedDialog;

				return FormBorderStyle.FixedSingle;
			}
		}

		/// <summary>
		/// Show only for Sizable; SizableToolWindow reports Hide.
		/// </summary>
		public SizeGripStyle SizeGripStyle
		{
			get
			{
				return FormBorderStyle == FormBorderStyle.Sizable ?
					SizeGripStyle.Show : SizeGripStyle.Hide;
			}
		}

		/// <summary>
		/// Maximized is checked before minimized; any other state counts as Normal.
		/// </summary>
		FormWindowState WindowState
		{
			get
			{
				if(user32.IsZoomed(handle) == 1)
				{
					GC.KeepAlive(this);
					return FormWindowState.Maximized;
				}
				else if(user32.IsIconic(handle) == 1)
				{
					GC.KeepAlive(this);
					return FormWindowState.Minimized;
				}
				else
					return FormWindowState.Normal;
			}
		}

		/// <summary>
		/// Window rectangle in screen coordinates, frame included, fetched anew on each read.
		/// Location, Width and Height each fetch it again.
		/// </summary>
		public Rectangle Bounds
		{
			get
			{
				RECT rect = new RECT();
				user32.GetWindowRect(handle, ref rect);
				GC.KeepAlive(this);

				return (Rectangle)rect;
			}
		}

		Point Location
		{
			get
			{
				return Bounds.Location;
			}
		}

		int Width
		{
			get
			{
				return Bounds.Width;
			}
		}

		int Height
		{
			get
			{
				return Bounds.Height;
			}
		}

		/// <summary>
		/// Fetched from the window once and cached, so later changes to the window's icon are not
		/// seen here.
		/// </summary>
		Icon Icon
		{
			get
			{
				if(icon == null)
				{
					icon = gdi32.IconFromWindowHandle(handle);
				}

				return icon;
			}
		}

		public static int BorderWidth
		{
			get
			{
				return borderwidth;
			}
		}

		public static int CaptionHeight
		{
			get
			{
				return captionheight;
			}
		}

		/// <summary>
		/// Shrinks the proposed window rectangle to the client area by the fixed metrics, for both
		/// forms of WM_NCCALCSIZE, then lays out the caption buttons right to left from the new
		/// client width. With wParam FALSE, lParam points to one RECT. With TRUE it points to
		/// NCCALCSIZE_PARAMS, whose first rectangle receives the client area. A borderless window
		/// keeps its full rectangle.
		/// </summary>
		void WMNCCalcSize(ref Message m)
		{
			RECT newRect = new RECT();

			if(m.WParam == user32.FALSE)
			{
				// Calc new rectangle
				RECT rect = (RECT)m.GetLParam(typeof(RECT));
				newRect = rect;

				// Set new size

				Rectangle newSize = (Rectangle)rect;

				if(FormBorderStyle != FormBorderStyle.None)
				{
					// For example, a window at (100,100)-(500,400) gets the client area
					// (103,129)-(497,397): 3 pixels off each side and the bottom, and 29 off the
					// top.
					newSize = Rectangle.FromLTRB(
						newSize.Left + borderwidth,
						newSize.Top + captionheight,
						newSize.Right - borderwidth,
						newSize.Bottom - borderwidth);
				}

				rect = RECT.FromRectangle(newSize);

				newRect = rect;

				// Written back in place, because the system reads the result from the same memory
				// it passed in.
				Marshal.StructureToPtr(rect, m.LParam, false);

			}
			else if(m.WParam == user32.TRUE)
			{
				// Calc new rectangle
				NCCALCSIZE_PARAMS ncsize =
					(NCCALCSIZE_PARAMS)m.GetLParam(typeof(NCCALCSIZE_PARAMS));

				WINDOWPOS wpos = new WINDOWPOS();
				// In this form the new position and size are taken from the WINDOWPOS the
				// parameters point to.
				Marshal.PtrToStructure(ncsize.lppos, wpos);

				// Set new size
				Rectangle newSize = new Rectangle(wpos.x,
					wpos.y, wpos.cx, wpos.cy);

				if(FormBorderStyle != FormBorderStyle.None)
				{
					newSize = Rectangle.FromLTRB(
						newSize.Left + borderwidth,
						newSize.Top + captionheight,
						newSize.Right - borderwidth,
						newSize.Bottom - borderwidth);
				}

				ncsize.rgrc0 = RECT.FromRectangle(newSize);
				ncsize.rgrc1 = ncsize.rgrc0;

				newRect = ncsize.rgrc0;

				Marshal.StructureToPtr(ncsize, m.LParam, false);
			}

			// Close sits at client width - (5 + its width - border). For example, with a client
			// width of 394 and buttons 26 wide, close lands at X 366, maximize and restore at 340,
			// minimize at 314 and beta at 288.
			closebutton.Bounds.X = newRect.Width - (5 +
				closebutton.Bounds.Width - borderwidth);
			maxbutton.Bounds.X = closebutton.Bounds.X - maxbutton.Bounds.Width;
			restorebutton.Bounds.X = maxbutton.Bounds.X;
			minbutton.Bounds.X = maxbutton.Bounds.X - minbutton.Bounds.Width;
            // Beta follows minimize when minimize is visible; otherwise it sits directly left of
            // close.
            if (minbutton.Visible)
                betabutton.Bounds.X = minbutton.Bounds.X - betabutton.Bounds.Width;
            else
				betabutton.Bounds.X = closebutton.Bounds.X - betabutton.Bounds.Width;

			m.Result = (IntPtr)0;
		}

		/// <summary>
		/// Lets the old procedure handle the resize first, then reshapes the window region. A
		/// maximized window gets no region, and any other framed window gets RegionPath's
		/// rounded-top shape at its current size. In design mode, and for borderless windows, the
		/// region is left as it is.
		/// </summary>
		void WMSize(ref Message m)
		{
			m.Result = user32.CallWindowProc(
				oldWndProc, m.HWnd, m.Msg, m.WParam, m.LParam);

			// Update the region shape (only if form has frame)
			if(IDE.DesignMode ||
				FormBorderStyle == FormBorderStyle.None)
			{
				return;
			}

            if(user32.IsZoomed(m.HWnd) != 0)
            {
                // Passing IntPtr.Zero removes the region, so a maximized window is a plain
                // rectangle; it is redrawn only if visible.
                user32.SetWindowRgn(m.HWnd, IntPtr.Zero, user32.IsWindowVisible(Handle));
            }
            else
            {
                int w = Width;
                int h = Height;
                Rectangle bounds = new Rectangle(0, 0, w, h);

                using (GraphicsPath path = RegionPath(bounds, 10, 10))
                {
                    using (Region r = new Region(path))
                    {
                        using (Graphics g = Graphics.FromHwnd(Handle))
                        {
                            // GetHrgn needs a Graphics for the device context; the handle it
                            // returns still belongs to the Region and is released after use.
                            HRGN hRgn = r.GetHrgn(g);
                            // The window owns the region it is given, so it gets its own copy.
                            HRGN windowRgn = gdi32.CreateRectRgn(0, 0, 0, 0);
                            gdi32.CombineRgn(windowRgn, hRgn, windowRgn, RegionCombineMode.RGN_DIFF);
                            user32.SetWindowRgn(Handle, windowRgn, user32.IsWindowVisible(Handle));
                            r.ReleaseHrgn(hRgn);
                        }
                    }
                }
            }
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Builds a closed outline with rounded top corners and square bottom corners. It adds a
		/// quarter arc in the top-right corner, lines down the right edge and along the bottom, and
		/// a quarter arc in the top-left corner. The path joins consecutive pieces, which supplies
		/// the left edge, and closing the figure supplies the top edge. num2 sets the top-right
		/// arc; the top-left arc always has size 10.
		/// </summary>
		static GraphicsPath RegionPath(Rectangle rectangle1, int num2, int num1)
		{
			GraphicsPath path = new GraphicsPath();
			num1 = 10;
			path.AddArc(rectangle1.Right - num2 - 1, rectangle1.Y, num2, num2, 270f, 90f);
			path.AddLine(rectangle1.Right, rectangle1.Y + (num2 / 2), rectangle1.Right, rectangle1.Bottom);
			path.AddLine(rectangle1.Right, rectangle1.Bottom, rectangle1.X, rectangle1.Bottom);
			path.AddArc(rectangle1.X, rectangle1.Y, num1, num1, 180f, 90f);
			path.CloseAllFigures();
			return path;
		}

		/// <summary>
		/// wParam is the update region, or 1 for the whole frame, and goes straight to PaintNC. The
		/// old procedure is not called, so it never paints its own frame over the skin.
		/// </summary>
		void WMNCPaint(ref Message m)
		{
			PaintNC(m.HWnd, m.WParam);
			m.Result = user32.TRUE;
		}

		public void PaintTo(HDC hdc, Rectangle destRect)
		{
			PaintTo(hdc, destRect, 0.0f, 0.0f);
		}

		/// <summary>
		/// Fills the whole client rectangle with a light vertical gradient, then raises Paint with
		/// the given clip rectangle. It returns without drawing when disposed, disabled or given a
		/// null DC. Any exception from drawing or from a handler is caught and ignored, so it does
		/// not leave this method.
		/// </summary>
		public void PaintTo(HDC hdc, Rectangle clipRectangle,
			float offsetX, float offsetY)
		{
			if(disposed || !Enabled)
			{
				return;
			}

			if (hdc == IntPtr.Zero)
				return;
			try
			{
				using(Graphics graphics = Graphics.FromHdc(hdc))
				{
					// The offset applies to the gradient and to Paint handlers alike, so a child's
					// DC can draw the part of the form that lies behind it.
					graphics.TranslateTransform(offsetX, offsetY);

					RECT rect = RECT.Empty;
					// The gradient always spans the form's client rectangle, whatever the clip, so
					// every caller sees the same gradient positions.
					user32.GetClientRect(
						Handle, ref rect);

					using(Brush brush = new LinearGradientBrush(
						(Rectangle)rect, Color.FromArgb(252, 252, 252), Color.FromArgb(226, 226, 226), LinearGradientMode.Vertical))
					{
						graphics.FillRectangle(
							brush, (Rectangle)rect);
					}

					if(paint != null)
					{
						using (PaintEventArgs pe = new PaintEventArgs(graphics, clipRectangle ))
						{
							OnPaint(pe);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Same steps as the DC overload but on an existing Graphics and without an offset; a null
		/// Graphics throws before the disposed check.
		/// </summary>
		public void PaintTo(Graphics g, Rectangle clipRect)
		{
			if(g == null)
				throw new ArgumentNullException("g");
			
			if(disposed || !Enabled)
			{
				return;
			}

			try
			{
				RECT rect = RECT.Empty;
				user32.GetClientRect(
					Handle, ref rect);

				using(Brush brush = new LinearGradientBrush(
					(Rectangle)rect, Color.FromArgb(252, 252, 252), Color.FromArgb(226, 226, 226), LinearGradientMode.Vertical))
				{
					g.FillRectangle(
						brush, (Rectangle)rect);
				}

				if(paint != null)
				{
					using (PaintEventArgs pe = new PaintEventArgs(g, clipRect ))
					{
						OnPaint(pe);
					}
				}
			}
			catch
			{
			}
		}
	
		public void PaintTo(Graphics g, Rectangle clipRect,
			float offsetX, float offsetY)
		{
			if(g == null)
				throw new ArgumentNullException("g");

			// Save and Restore undo the translation even if the inner call throws, leaving the
			// caller's Graphics as it was.
			GraphicsState state = g.Save();

			try
			{
				g.TranslateTransform(offsetX, offsetY);
				PaintTo(g, clipRect);
			}
			finally
			{
				g.Restore(state);
			}
		}

		/// <summary>
		/// Backing delegate for Paint; the public accessors are synchronized on the instance while
		/// they change it.
		/// </summary>
		event PaintEventHandler paint = null;

		public event PaintEventHandler Paint
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				paint += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				paint -= value;
			}
		}

		/// <summary>
		/// PaintTo calls this only when a handler is attached, so an override does not run when
		/// there are no subscribers.
		/// </summary>
		protected virtual void OnPaint(PaintEventArgs e)
		{
			if(paint != null)
			{
				paint(this, e);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Paints the client area here instead of in the old procedure. It reads the update
		/// rectangle without erasing and uses BeginPaint's DC unless wParam already carries a DC.
		/// It ends painting only for a DC it began itself. With no update rectangle it returns 1
		/// without painting.
		/// </summary>
		void WMPaint(ref Message m)
		{
			if(disposed || !Enabled)
			{
				m.Result = user32.CallWindowProc(
					oldWndProc, m.HWnd, m.Msg, m.WParam, m.LParam);
				return;
			}

			RECT rect = new RECT();

			if(!user32.GetUpdateRect(
				Handle, out rect, false))
			{
				m.Result = new IntPtr(1);
				return;
			}

			PAINTSTRUCT ps = new PAINTSTRUCT();
			ps.rcPaint = rect;

			// A nonzero wParam is a DC supplied by the sender and must not be passed to EndPaint.
			HDC hdc = (m.WParam == IntPtr.Zero) ? user32.BeginPaint(
				Handle, ref ps) : m.WParam;

			// BeginPaint fills in ps, so in that case the clip is the system's paint rectangle and
			// not the preset value.
			PaintTo(hdc, (Rectangle)ps.rcPaint);

			if(m.WParam == IntPtr.Zero)
			{
				user32.EndPaint(Handle, ref ps);
			}

			m.Result = IntPtr.Zero;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Faded copy of the application image, made on first use and disposed in Dispose.
		/// </summary>
		Image inactiveicon;
		Image InactiveIcon
		{
			get 
			{ 
				if (inactiveicon != null)
					return inactiveicon;

				Image img = ZaldarenApplication.Icon16;
				if (img == null)
				{
				  return null;
				}
				// Created once from the application image with a translucent white colour and
				// reused for every inactive repaint.
				inactiveicon = ImagingHelper.WashImage((Bitmap)img, Color.FromArgb(125, 255, 255, 255)); 
				return inactiveicon;
			}
		}

		/// <summary>
		/// Draws the whole frame onto a window DC that leaves out the client area. hrgn 1 means the
		/// entire frame, and the client rectangle is excluded. Otherwise the client rectangle is
		/// subtracted from the given update region and the DC is clipped to what remains, so only
		/// the changed part of the frame is drawn. The region and the DC are freed in the finally
		/// block.
		/// </summary>
		void PaintNC(IntPtr hwnd, IntPtr hrgn)
		{
			if(disposed || FormBorderStyle == FormBorderStyle.None)
			{
				return;
			}

			RECT wndRect = new RECT();
			if(!user32.GetWindowRect(hwnd, ref wndRect))
			{
				return;
			}

			// Window-relative bounds with origin (0,0), because a DCX_WINDOW DC starts at the
			// window's top-left corner.
			Rectangle bounds =
				new Rectangle(0, 0, wndRect.Width, wndRect.Height);

			if(bounds.Width == 0 || bounds.Height == 0)
			{
				return;
			}
			int wndLeft = wndRect.Left;
			int wndTop = wndRect.Top;
			// The client area in screen coordinates, like the update region WM_NCPAINT supplies.
			// For example, a window at (100,100) sized 400x300 gives (103,129)-(497,397).
			HRGN insideBorderRgn = gdi32.CreateRectRgn(
				wndLeft + borderwidth, wndTop + captionheight,
				wndLeft + bounds.Right - borderwidth,
				wndTop + bounds.Bottom - borderwidth);

			HDC hdc;

			if(hrgn == (IntPtr)1)
			{
				hdc = user32.GetDCEx(hwnd, insideBorderRgn,
					(uint)(DCXFlags.DCX_EXCLUDERGN | DCXFlags.DCX_USESTYLE |
					DCXFlags.DCX_CLIPSIBLINGS |
					DCXFlags.DCX_CACHE | DCXFlags.DCX_WINDOW));
			}
			else
			{
				gdi32.CombineRgn(insideBorderRgn,
					hrgn, insideBorderRgn,
					RegionCombineMode.RGN_DIFF);

				hdc = user32.GetDCEx(hwnd, insideBorderRgn,
					(uint)(DCXFlags.DCX_INTERSECTRGN | DCXFlags.DCX_USESTYLE |
					DCXFlags.DCX_CLIPSIBLINGS |
					DCXFlags.DCX_CACHE | DCXFlags.DCX_WINDOW));
			}

			if(hdc == IntPtr.Zero)
			{
				return;
			}


			try
			{
				using(Graphics graphics = Graphics.FromHdc(hdc))
				{
					// Uses the stored active flag, so WMNCActivate must update it before calling
					// here.
					DrawNC(graphics, bounds, active);
				}
			}
			finally
			{
				if(insideBorderRgn != IntPtr.Zero)
				{
					gdi32.DeleteObject(insideBorderRgn);
				}

				if(hdc != IntPtr.Zero)
				{
					user32.ReleaseDC(hwnd, hdc);
				}
			}
		}

		/// <summary>
		/// Converts a screen point to window-relative coordinates; for example, screen (350,120) on
		/// a window at (100,100) becomes (250,20).
		/// </summary>
		Point PointToWindow(Point p)
		{
			return new Point(p.X - Location.X, p.Y - Location.Y);
		}

		void WMNCHitTest(ref Message m)
		{
			// lParam packs screen x in its low word and y in its high word; the Point(int)
			// constructor unpacks it that way.
			Point hit_p = new Point(unchecked((int)m.LParam.ToInt64()));
			Point p = PointToWindow(hit_p);

			m.Result = new IntPtr((int)CalcHitTest(p));
		}

		/// <summary>
		/// The order decides overlaps: visible caption buttons, the icon slot, resize edges and
		/// corners (sizable styles only), the caption band, the thin border, then client. On a
		/// sizable 400x300 window, (2,250) is HTLEFT and (2,290) is HTBOTTOMLEFT. (390,290) falls
		/// in the 18-pixel grip square and is HTBOTTOMRIGHT.
		/// </summary>
		HitTestCode CalcHitTest(Point p)
		{
			GC.KeepAlive(this);

			if(FormBorderStyle == FormBorderStyle.None)
			{
				return HitTestCode.HTCLIENT;
			}

			foreach(CaptionButton button in captionbuttons)
			{
				if(button.Visible && button.Bounds.Contains(p))
				{
					return button.HitTestCode;
				}
			}

            if(ShowIcon && iconrect.Contains(p))
			{
				return HitTestCode.HTSYSMENU;
			}

			if(FormBorderStyle == FormBorderStyle.Sizable ||
				FormBorderStyle == FormBorderStyle.SizableToolWindow)
			{
				if (p.X <= borderwidth)
				{
					if(p.Y <= cornerwidth)
					{
						return HitTestCode.HTTOPLEFT;
					}
					else if(p.Y >= Height - cornerwidth)
					{
						return HitTestCode.HTBOTTOMLEFT;
					}

					return HitTestCode.HTLEFT;
				}
				else if(p.X >= Width - borderwidth)
				{
					if(p.Y <= cornerwidth)
					{
						return HitTestCode.HTTOPRIGHT;
					}
					else if (p.Y >= Height - cornerwidth)
					{
						return HitTestCode.HTBOTTOMRIGHT;
					}

					return HitTestCode.HTRIGHT;
				}
				else if(p.Y <= borderwidth)
				{
					if(p.X <= cornerwidth)
					{
						return HitTestCode.HTTOPLEFT;
					}
					else if (p.X >= Width - cornerwidth)
					{
						return HitTestCode.HTTOPRIGHT;
					}

					return HitTestCode.HTTOP;
				}
				else if(p.Y >= Height - borderwidth)
				{
					if(p.X <= cornerwidth)
					{
						return HitTestCode.HTBOTTOMLEFT;
					}
					else if (p.X >= Width - cornerwidth)
					{
						return HitTestCode.HTBOTTOMRIGHT;
					}

					return HitTestCode.HTBOTTOM;
				}
				else if(p.X >= Width - gripwidth &&
					p.Y >= Height - gripwidth)
				{
					return HitTestCode.HTBOTTOMRIGHT;
				}
			}

			// Fixed styles come here directly, so their edges report HTBORDER and do not resize.
			// Their top border rows fall inside the 29-pixel caption and drag the window.
			if(p.Y <= captionheight)
			{
				return HitTestCode.HTCAPTION;
			}
			else if(p.X <= borderwidth ||
				p.X >= Width - borderwidth ||
				p.Y >= Height - borderwidth)
			{
				return HitTestCode.HTBORDER;
			}

			return HitTestCode.HTCLIENT;
		}

		/// <summary>
		/// Sets the active flag, forced to true in design mode or while a popup is showing, so the
		/// frame keeps its active colours then. It repaints the whole frame itself unless the
		/// window is minimized, where the old procedure takes the message.
		/// </summary>
		void WMNCActivate(ref Message m)
		{
			if(IDE.DesignMode || Popup.Showing)
			{
				active = true;
			}
			else
			{
				active = (m.WParam != user32.FALSE);
			}

			if(WindowState == FormWindowState.Minimized)
			{
				m.Result = user32.CallWindowProc(oldWndProc,
					m.HWnd, m.Msg, m.WParam, m.LParam);
			}
			else
			{
				PaintNC(m.HWnd, (IntPtr)1);

				// Returning TRUE lets the activation change go ahead.
				m.Result = user32.TRUE;
			}
			GC.KeepAlive(this);
		}

		void WMSetText(ref Message m)
		{
			// The old procedure stores the new text first, so the frame repaint below reads the
			// updated title.
			m.Result = user32.CallWindowProc(
				oldWndProc, m.HWnd, m.Msg, m.WParam, m.LParam);

			PaintNC(m.HWnd, (IntPtr)1);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Set by HookMouseEvent, which also prepares the structure once with non-client, leave and
		/// hover flags for this window; UnhookMouseEvent clears the flag.
		/// </summary>
		bool trackingmouse = false;
		TRACKMOUSEEVENT trackmouseevent = null;

		void HookMouseEvent()
		{
			if(!trackingmouse)
			{
				trackingmouse = true;

				if(trackmouseevent == null)
				{
					trackmouseevent = new TRACKMOUSEEVENT();
					trackmouseevent.dwFlags = (int)TrackMouseEvents.TME_NONCLIENT |
						(int)TrackMouseEvents.TME_LEAVE |
						(int)TrackMouseEvents.TME_HOVER;
					trackmouseevent.hwndTrack = Handle;
				}
			}
		}

		void UnhookMouseEvent()
		{
			trackingmouse = false;
		}

		/// <summary>
		/// Invalidates only the button's rectangle and redraws it immediately with RDW_FRAME, which
		/// leads to WM_NCPAINT. RedrawWindow takes client coordinates while button bounds are
		/// window-relative, hence the offset: a button at (366,5) becomes (363,-24).
		/// </summary>
		void DrawButton(CaptionButton button)
		{
			RECT rect = (RECT)button.Bounds;
			rect.Offset(-BorderWidth, -CaptionHeight);

			user32.RedrawWindow(
				Handle,
				ref rect,
				IntPtr.Zero,
				RedrawWindowFlag.RDW_INVALIDATE | RedrawWindowFlag.RDW_NOERASE |
				RedrawWindowFlag.RDW_UPDATENOW |
				RedrawWindowFlag.RDW_FRAME);
		}

		/// <summary>
		/// Moves buttons between Normal and Hover. The button under the pointer becomes Hover
		/// unless it is already pressed, and any other button not in Normal goes back to Normal,
		/// including a pressed one the pointer slid off. Only buttons whose state changed are
		/// redrawn.
		/// </summary>
		void WMNCMouseMove(ref Message m)
		{
			Point hit_p = new Point(unchecked((int)m.LParam.ToInt64()));
			Point p = PointToWindow(hit_p);

			foreach(CaptionButton button in captionbuttons)
			{
				if(button.Visible && button.Bounds.Contains(p))
				{
					if(button.State != CaptionButtonState.Hover &&
						button.State != CaptionButtonState.Pressed)
					{
						button.State = CaptionButtonState.Hover;
						DrawButton(button);
					}
				}
				else if(button.State != CaptionButtonState.Normal)
				{
					button.State = CaptionButtonState.Normal;
					DrawButton(button);
				}
			}

			m.Result = IntPtr.Zero;
		}

		/// <summary>
		/// Resets every non-normal button once the pointer leaves the frame, so no button stays
		/// lit.
		/// </summary>
		void WMNCMouseLeave(ref Message m)
		{
			foreach(CaptionButton button in captionbuttons)
			{
				if(button.State != CaptionButtonState.Normal)
				{
					button.State = CaptionButtonState.Normal;
					DrawButton(button);
				}
			}
		}

		[SecurityPermission(SecurityAction.LinkDemand,
		Flags=SecurityPermissionFlag.UnmanagedCode)]
		bool ReleaseButton(CaptionButton button)
		{
			button.State = CaptionButtonState.Normal;
			DrawButton(button);

			return true;
		}

		[SecurityPermission(SecurityAction.LinkDemand,
		Flags=SecurityPermissionFlag.UnmanagedCode)]
		bool PushButton(CaptionButton button)
		{
			button.State = CaptionButtonState.Pressed;
			DrawButton(button);

			return true;
		}

		/// <summary>
		/// A right-click on the caption or the icon opens the system menu at the click point
		/// through WM_POPUPSYSTEMMENU, unless the window is minimized or borderless. Everything
		/// else goes to the old procedure.
		/// </summary>
		void WMNCRButtonUp(ref Message m)
		{
			int wParam = m.WParam.ToInt32();
			switch(wParam)
			{
				case (int)HitTestCode.HTCAPTION:
				case (int)HitTestCode.HTSYSMENU:
				{
                    if (FormBorderStyle != FormBorderStyle.None &&
                        WindowState != FormWindowState.Minimized)
                    {
                        user32.SendMessage(
                            new HandleRef(this, Handle), Messages.WM_POPUPSYSTEMMENU,
                            IntPtr.Zero, m.LParam);

                        m.Result = IntPtr.Zero;
                    }
                    else
                    {
                        m.Result = user32.CallWindowProc(oldWndProc,
                            m.HWnd, m.Msg, m.WParam, m.LParam);
                    }
					break;
				}
			
				default:
                    m.Result = user32.CallWindowProc(oldWndProc,
                        m.HWnd, m.Msg, m.WParam, m.LParam);
					break;
			}

			GC.KeepAlive(this);
		}

		/// <summary>
		/// Double-clicking the icon slot closes the window; double-clicks anywhere else, the
		/// caption included, go to the old procedure.
		/// </summary>
		void WMNCLButtonDblClick(ref Message m)
		{
			int wParam = m.WParam.ToInt32();

			switch(wParam)
			{
				case (int)HitTestCode.HTSYSMENU:
				{
					if(FormBorderStyle != FormBorderStyle.None &&
						WindowState != FormWindowState.Minimized)
					{
						user32.SendMessage(
							new HandleRef(this, Handle), Messages.WM_CLOSE,
							0, 0);

						m.Result = IntPtr.Zero;
					}
					else
					{
						m.Result = user32.CallWindowProc(oldWndProc,
							m.HWnd, m.Msg, m.WParam, m.LParam);
					}
					break;
				}
			
				default:
					m.Result = user32.CallWindowProc(oldWndProc,
						m.HWnd, m.Msg, m.WParam, m.LParam);
					break;
			}

			GC.KeepAlive(this);
		}

		/// <summary>
		/// A press on a caption button only shows it pressed, and the action waits for the
		/// button-up. When the window is already maximized, the maximize hit code pushes the
		/// restore button, since both share one position. Presses anywhere else go to the old
		/// procedure.
		/// </summary>
		void WMNCLButtonDown(ref Message m)
		{
			Point hit_p = new Point(unchecked((int)m.LParam.ToInt64()));
			Point p = PointToWindow(hit_p);

			int wParam = m.WParam.ToInt32();

			switch(wParam)
			{
				case (int)HitTestCode.HTCLOSE:
					PushButton(closebutton);
					break;

				case (int)HitTestCode.HTMINBUTTON:
					PushButton(minbutton);
					break;

				case (int)HitTestCode.HTMAXBUTTON:
					if(WindowState == FormWindowState.Maximized)
					{
						PushButton(restorebutton);
					}
					else
					{
						PushButton(maxbutton);
					}

					break;
				case (int)HitTestCode.HTBETA:
					PushButton(betabutton);
					break;

				default:
					m.Result = user32.CallWindowProc(oldWndProc,
						m.HWnd, m.Msg, m.WParam, m.LParam);
					return;
			}

			m.Result = (IntPtr)user32.TRUE;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Carries out the button action on release by posting the matching WM_SYSCOMMAND, so it
		/// runs after this message returns. In design mode the button is only redrawn. Releases
		/// elsewhere go to the old procedure.
		/// </summary>
		void WMNCLButtonUp(ref Message m)
		{
			Point hit_p = new Point(unchecked((int)m.LParam.ToInt64()));
			Point p = PointToWindow(hit_p);

			int wParam = m.WParam.ToInt32();

			switch(wParam)
			{
				case (int)HitTestCode.HTCLOSE:
				{
					ReleaseButton(closebutton);

					if(!IDE.DesignMode)
					{
						user32.PostMessage(
							Handle,
							Messages.WM_SYSCOMMAND,
							(int)SystemCommands.SC_CLOSE, 0);
					}

					break;
				}
				case (int)HitTestCode.HTMINBUTTON:
				{
					ReleaseButton(minbutton);

					if(!IDE.DesignMode)
					{
						user32.PostMessage(
							Handle,
							Messages.WM_SYSCOMMAND,
							(int)SystemCommands.SC_MINIMIZE, 0);
					}

					break;
				}
				case (int)HitTestCode.HTMAXBUTTON:
				{
					if(WindowState == FormWindowState.Maximized)
					{
						ReleaseButton(restorebutton);

						if(!IDE.DesignMode)
						{
							user32.PostMessage(
								Handle,
								Messages.WM_SYSCOMMAND,
								(int)SystemCommands.SC_RESTORE, 0);
						}
					}
					else
					{
						ReleaseButton(maxbutton);

						if(!IDE.DesignMode)
						{
							user32.PostMessage(
								Handle,
								Messages.WM_SYSCOMMAND,
								(int)SystemCommands.SC_MAXIMIZE, 0);
						}
					}

					break;
				}
				case (int)HitTestCode.HTBETA:
				{
						ReleaseButton(betabutton);
						if(!IDE.DesignMode)
						{
						// The beta button has no system command; it runs OnBetaButtonClicked
						// instead.
						DoBetaButtonClicked();
						}
					break;
				}
				default:
					m.Result = user32.CallWindowProc(oldWndProc,
						m.HWnd, m.Msg, m.WParam, m.LParam);
					return;
			}

			m.Result = (IntPtr)user32.TRUE;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Swaps the maximize and restore buttons before forwarding the command, so the next frame
		/// paint shows the right one. Both maximize codes and both restore codes are matched, and
		/// every command is still forwarded.
		/// </summary>
		void WMSysCommand(ref Message m)
		{
			int wParam = m.WParam.ToInt32();

			if(wParam == (int)SystemCommands.SC_MAXIMIZE ||
				wParam == (int)SystemCommands.SC_MAXIMIZE2)
			{
				maxbutton.Visible = false;
				restorebutton.Visible = true;
			}
			else if(wParam == (int)SystemCommands.SC_RESTORE ||
				wParam == (int)SystemCommands.SC_RESTORE2)
			{
				maxbutton.Visible = true;
				restorebutton.Visible = false;
			}

			m.Result = user32.CallWindowProc(
				oldWndProc, m.HWnd, m.Msg, m.WParam, m.LParam);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// By default this opens the link configured on the application; an override can replace
		/// that action.
		/// </summary>
		protected virtual void OnBetaButtonClicked(EventArgs e)
		{
			string assemblylink = ZaldarenApplication.BetaButtonLink;
			CommonUtils.OpenLink(assemblylink);
		}

		protected void DoBetaButtonClicked()
		{
			EventArgs e = new EventArgs();
			OnBetaButtonClicked(e);
		}

		/// <summary>
		/// Holds the style saved by SuppressPainting. ResumePainting writes it back only if
		/// WS_VISIBLE was set, then clears it. On XP and later nothing is saved, so the pair does
		/// nothing there.
		/// </summary>
		int style = 0;
		void SuppressPainting()
		{
			style = 0;

			if(!OS.IsWinXPOrAbove)
			{
				style = user32.GetWindowLong(Handle,
					(int)WindowLongs.GWL_STYLE);

				if((style & (int)WindowStyles.WS_VISIBLE) != 0)
				{
					user32.SetWindowLongW(Handle, (int)WindowLongs.GWL_STYLE,
						style & ~(int)WindowStyles.WS_VISIBLE);
				}
			}
		}

		void ResumePainting()
		{
			if((style & (int)WindowStyles.WS_VISIBLE) != 0)
			{
				user32.SetWindowLongW(Handle, (int)WindowLongs.GWL_STYLE, style);
			}

			style = 0;
		}

		/// <summary>
		/// The dispatch order matters. WM_NCDESTROY unhooks first, and a disabled or disposed skin
		/// forwards everything. Message filters then get the first chance, and WM_NCACTIVATE and
		/// WM_CTLCOLORSTATIC are handled even for borderless windows. Borderless windows forward
		/// the rest, and the remaining messages go to the handlers below, with unknown ones
		/// forwarded.
		/// </summary>
		IntPtr WndProc(HWND hWnd, int Msg, IntPtr wParam, IntPtr lParam)
		{
			Message m = Message.Create(hWnd, Msg, wParam, lParam);

			if(m.Msg == (int)Messages.WM_NCDESTROY)
			{
				// Puts the old procedure back before the window goes away, so this delegate is not
				// called for the window afterwards.
				user32.SetWindowLongW(hWnd, (int)WindowLongs.GWL_WNDPROC, oldWndProc);
				return user32.CallWindowProc(
					oldWndProc, hWnd, Msg, wParam, lParam);
			}

			if(!Enabled || disposed)
			{
				return user32.CallWindowProc(
					oldWndProc, hWnd, Msg, wParam, lParam);
			}
			else
			{
				// Let the registered message filters handle the message first
				foreach(IMessageFilter filter in filters)
				{
					// A filter that returns true consumes the message, and its Result is returned
					// as is.
					if(filter.PreFilterMessage(ref m))
					{
						return m.Result;
					}
				}

				if(m.Msg == (int)Messages.WM_NCACTIVATE)
				{
					WMNCActivate(ref m);
					return m.Result;
				}
				else if (m.Msg == (int)Messages.WM_CTLCOLORSTATIC)
				{
					// lParam is the child control's handle. TextBox children get a solid-colour DC
					// brush; other controls get the form's background painted into their DC and a
					// null brush.
					Control c = Control.FromHandle(m.LParam);
					if (c is TextBox)
					{
						gdi32.SetDCBrushColor(m.WParam, ColorTranslator.ToWin32(Color.FromArgb(200, 202, 205)));
						m.Result = gdi32.GetStockObject(18); // dc brush
					}
					else
					{
						RECT rect = new RECT();
						user32.GetWindowRect(m.LParam, ref rect);
						// Converts the child's screen rectangle into the form's client space so
						// the offsets align the form's gradient with the child. For example, a
						// child at client (20,40) paints with offsets (-20,-40).
						POINT p = new POINT(rect.Left, rect.Top);
						user32.ScreenToClient(m.HWnd, ref p);
						rect = RECT.FromLTWH(p.X, p.Y, rect.Width, rect.Height);
						PaintBackground(m.WParam, new Rectangle(0, 0, rect.Width, rect.Height), -rect.Left, -rect.Top);
						m.Result = gdi32.GetStockObject(5); // null brush
					}
					gdi32.SetBkMode(m.WParam, 1); // transparent
					return m.Result;
				}
				else if(FormBorderStyle == FormBorderStyle.None)
				{
					return user32.CallWindowProc(
						oldWndProc, hWnd, Msg, wParam, lParam);
				}

				// Refreshes the Aero flag, then falls through to the switch, where the default
				// case forwards the message.
				if(m.Msg == (int)Messages.WM_DWMCOMPOSITIONCHANGED)
				{
					aero = OS.WindowStyle == WindowStyle.Aero ? true : false;
				}

				switch((Messages)m.Msg)
				{
                    case Messages.WM_SIZE:
                        {
                            WMSize(ref m);
                            break;
                        }
                    case Messages.WM_ERASEBKGND:
                        {
                            // Erasing is reported as done because WMPaint fills the whole client
                            // area anyway.
                            m.Result = (IntPtr)1;
                            break;
                        }
                    case Messages.WM_PAINT:
                        {
                            WMPaint(ref m);
                            break;
                        }
                    case Messages.WM_NCCALCSIZE:
                        {
                            WMNCCalcSize(ref m);
                            break;
                        }
                    case Messages.WM_NCPAINT:
                        {
                            WMNCPaint(ref m);
                            break;
                        }
                    case Messages.WM_SETTEXT:
                        {
                            WMSetText(ref m);
                            break;
                        }

                    case Messages.WM_PRINTCLIENT:
                        {
                            if (hWnd == Handle)
                            {
                                // WM_PRINTCLIENT carries the target DC in wParam; the empty
                                // rectangle reaches Paint handlers as their clip.
                                PaintTo(wParam, (Rectangle)RECT.Empty);

                                return IntPtr.Zero;
                            }
                            else
                            {
                                return user32.CallWindowProc(
                                    oldWndProc, hWnd, Msg, wParam, lParam);
                            }
                        }
                    case Messages.WM_PRINT:
                        {
                            return user32.CallWindowProc(
                                oldWndProc, hWnd, Msg, wParam, lParam);
                        }
                    case Messages.WM_NCHITTEST:
                        WMNCHitTest(ref m);
                        break;

                    case Messages.WM_NCRBUTTONUP:
                        WMNCRButtonUp(ref m);
                        break;

                    case Messages.WM_NCLBUTTONDOWN:
                        WMNCLButtonDown(ref m);
                        break;

                    case Messages.WM_NCLBUTTONUP:
                        WMNCLButtonUp(ref m);
                        break;

                    case Messages.WM_NCMOUSEMOVE:
                        WMNCMouseMove(ref m);
                        break;

                    case Messages.WM_NCMOUSELEAVE:
                        WMNCMouseLeave(ref m);
                        break;

                    case Messages.WM_SYSCOMMAND:
                        WMSysCommand(ref m);
                        break;

                    // These are not forwarded, so the old procedure never draws its own caption or
                    // frame for them.
                    case Messages.WM_NCUAHDRAWCAPTION:
                    case Messages.WM_NCUAHDRAWFRAME:
                        return IntPtr.Zero;

                    default:
                        m.Result = user32.CallWindowProc(
                            oldWndProc, hWnd, Msg, wParam, lParam);
                        break;
				}

				GC.KeepAlive(this);

				return m.Result;
			}
		}

		/// <summary>
		/// The finalizer passes false, so only the disposed flag is set and the faded icon is left
		/// to its own finalizer.
		/// </summary>
		~Skin()
		{
		    Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases only the cached faded icon. The window procedure stays installed, and because
		/// of the disposed flag it then forwards messages and paints nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(!disposed)
			{
				if(disposing)
				{
					if (inactiveicon != null)
					{
						inactiveicon.Dispose();
						inactiveicon = null;
					}
				}
			}
			disposed = true;
				
		}

		/// <summary>
		/// The attached window; zero until the Handle setter runs, which compares against it so
		/// reassigning the same window does nothing.
		/// </summary>
		IntPtr handle = IntPtr.Zero;
		/// <summary>
		/// Checked by WndProc, WMPaint, PaintNC and the PaintTo overloads; once true, those paths
		/// stop drawing.
		/// </summary>
		bool disposed = false;
	}
}
