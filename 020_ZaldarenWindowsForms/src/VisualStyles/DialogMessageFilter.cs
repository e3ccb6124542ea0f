/*
 * Skins and extends a file dialog whose window handles and state are kept in Dialog's static
 * fields. PreFilterMessage routes notifications, commands, sizing, parent notifications and
 * position changes to handlers; a true result consumes the message, and false lets it continue.
 * Custom-draw notifications from the stored toolbar handles are answered by painting skin
 * backgrounds, button images and 32x32 icons. The command with id Dialog.idcommand gets a fixed
 * icon, a tooltip and a click that fills in the default project folder. The list view mode is read
 * when a child window is destroyed and reapplied when the window is shown.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Zaldaren.Runtime.InteropServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Drawing.Imaging;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.Design;
using Microsoft.Win32;
using Zaldaren.Drawing;
using Zaldaren.Win32;

namespace Zaldaren.Windows.Forms.VisualStyles 
{
	public class DialogMessageFilter : IDisposable, IMessageFilter
	{
		public DialogMessageFilter(Skin skin)
		{
			this.skin = skin;
			// Registration is undone only by Dispose(true); Dispose(false) from the finalizer
			// skips it.
			this.skin.AddMessageFilter(this);
		}

		// Track whether Dispose has been called.
		private bool disposed = false;

		public void Dispose()
		{
			Dispose(true);
			// This object will be cleaned up by the Dispose method.
			// Therefore, you should call GC.SupressFinalize to
			// take this object off the finalization queue 
			// and prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}

		private Skin skin;

		protected virtual void Dispose(bool disposing)
		{
			// Check to see if Dispose has already been called.
			if(!this.disposed)
			{
				// If disposing equals true, dispose all managed 
				// and unmanaged resources.
				if(disposing)
				{
					skin.RemoveMessageFilter(this);
				}
			}
			disposed = true;
		}
		// This finalizer will run only if the Dispose method
		// does not get called.
		~DialogMessageFilter()      
		{
			// Do not re-create Dispose clean-up code here.
			// Calling Dispose(false) is optimal in terms of
			// readability and maintainability.
			Dispose(false);
		}

		private bool WMNotify(ref Message m) 
		{
			m.Result = new IntPtr(4);
			NMHDR hdr = (NMHDR) m.GetLParam(typeof(NMHDR));
			// Notification code -12 from the toolbar handle in Dialog.hwndstatic[5] is read as an
			// NMTBCUSTOMDRAW so its per-item and whole-control draw stages can be handled.
			if(hdr.code == -12 && hdr.hwndFrom == Dialog.hwndstatic[5])
			{
				NMTBCUSTOMDRAW nmTB = (NMTBCUSTOMDRAW) m.GetLParam(typeof(NMTBCUSTOMDRAW));
				if(nmTB.nmcd.dwDrawStage == 0x10001) 
				{
					using(Graphics g = Graphics.FromHdc(nmTB.nmcd.hdc)) 
					{
						RECT rect = nmTB.nmcd.rc;
						Image img = null;
						// The 0x49 mask covers bits 0x01, 0x08 and 0x40. Either of the first two
						// picks the down image, otherwise 0x40 picks the hover image, and a state
						// with none of them draws no background image.
						if((nmTB.nmcd.uItemState & 0x49) > 0) 
						{
							if((nmTB.nmcd.uItemState & 0x01) > 0 || (nmTB.nmcd.uItemState & 0x08) > 0)
								img = Resources.GetSharedImage("ToolButtonDown.bmp");
							else if((nmTB.nmcd.uItemState & 0x40) > 0)
								img = Resources.GetSharedImage("ToolButtonHover.bmp");
							else 
								img = Resources.GetSharedImage("ToolButtonUp.bmp");
						}

						if(img != null)
						{
							g.DrawImage(img, (Rectangle) rect);
							using(Pen border = new Pen(Color.FromArgb(145, 153, 161))) 
							{
								g.DrawRectangle(border, rect.Left, rect.Top, rect.Width - 2, rect.Height - 2);
							}
						}

						// The icon is centred for a 32-pixel width and placed 4 pixels below the
						// top; an item 76 pixels wide puts it at Left + 22.
						int width = (rect.Width - 32) / 2;
						int top = 4;
						
						int x = rect.Left + width;
						int y = rect.Top + top;

						Image image = null;
						
						if(nmTB.nmcd.dwItemSpec == Dialog.idcommand) 
							image = Resources.GetSharedImage("ProjectFolder.png");
						else 
						{
							IntPtr mmtbIL = user32.SendMessage(Dialog.hwndstatic[5], Messages.TB_GETIMAGELIST, 0, 0);
							// Dialog.imageindexes maps the item's dwItemSpec to an image-list
							// index; a missing entry or a negative index leaves the item without
							// an icon.
							object mmtbIIOb = Dialog.imageindexes[nmTB.nmcd.dwItemSpec];
							if(mmtbIIOb != null) 
							{
								int mmtbImageIndex = (int) mmtbIIOb;
								if(mmtbImageIndex > -1) 
								{
									image = new Bitmap(32, 32, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
									using(Graphics gi = Graphics.FromImage(image)) 
									{
										gi.Clear(Color.Transparent);
										// The icon is drawn through an alpha-preserving conversion
										// into a transparent 32x32 premultiplied bitmap. Its
										// handle is then destroyed explicitly, because an Icon
										// made by FromHandle does not own the handle.
										IntPtr mmtbHandleIcon = comctrl32.ImageList_GetIcon(mmtbIL, mmtbImageIndex, 0x1000);
										using(Icon mmtbIcon = Icon.FromHandle(mmtbHandleIcon)) 
										{
											using(Bitmap clonebitmap = IconHelper.IconToAlphaBitmap(mmtbIcon)) 
											{
												gi.DrawImage(clonebitmap, 0, 0);
											}
										}
										user32.DestroyIcon(mmtbHandleIcon);
									}
									if(!OS.IsWinXPOrAbove)
										(image as Bitmap).MakeTransparent((image as Bitmap).GetPixel(0, 0));
								}
							}
						}

						if(image != null) 
						{
							g.DrawImage(image, x, y, image.Width, image.Height);
							// Only the bitmap built here is disposed; the shared ProjectFolder
							// image is kept for later use.
							if(nmTB.nmcd.dwItemSpec != Dialog.idcommand)
								image.Dispose();
						}

						nmTB.nmcd.uItemState = 0x00000020;
						nmTB.clrText = 0x000000;
						// The modified structure is written back into the notification's memory,
						// so the changed item state and text colour go back with the result value
						// set next.
						Marshal.StructureToPtr(nmTB, m.LParam, false);
						m.Result = new IntPtr(0x400000);
					}
					return true;
				}
				else if(nmTB.nmcd.dwDrawStage == 1) 
				{
					if(skin != null) 
					{
						RECT rect = RECT.Empty;
						user32.GetWindowRect(hdr.hwndFrom, ref rect);
						POINT pt = new POINT(rect.Left, rect.Top);
						user32.ScreenToClient(Dialog.hwnd, ref pt);
						rect = RECT.FromLTWH(pt.X, pt.Y, rect.Width, rect.Height);
						// The skin background is drawn with the control's offset in the dialog's
						// client area negated, so the skin lines up with the rest of the dialog.
						skin.PaintBackground(nmTB.nmcd.hdc, new Rectangle(0, 0, rect.Width, rect.Height), -rect.Left, -rect.Top);
					}
					gdi32.SetTextColor(nmTB.nmcd.hdc, 0);
					m.Result = new IntPtr(0x20);
					return true;
				}
			}
			else if(hdr.code == -12 && (hdr.hwndFrom == Dialog.hwndstatic[3] || hdr.hwndFrom == Dialog.hwndstatic[5]))
			{
				NMCUSTOMDRAW nmcd = (NMCUSTOMDRAW) m.GetLParam(typeof(NMCUSTOMDRAW));
				
				if(nmcd.dwDrawStage == 1) 
				{
					if(skin != null) 
					{
						RECT rect = RECT.Empty;
						user32.GetWindowRect(hdr.hwndFrom, ref rect);
						rect.Bottom = rect.Bottom + 10;
						POINT pt = new POINT(rect.Left, rect.Top);
						user32.ScreenToClient(Dialog.hwnd, ref pt);
						rect = RECT.FromLTWH(pt.X, pt.Y, rect.Width, rect.Height);
						skin.PaintBackground(nmcd.hdc, new Rectangle(0, 0, rect.Width, rect.Height), -rect.Left, -rect.Top);
					}
					m.Result = (IntPtr) 0x20;
					return true;
				}
			}
			else if(hdr.code == -719 && hdr.hwndFrom ==  Dialog.hwndstatic[5])
			{
				NMTBGETINFOTIP req = (NMTBGETINFOTIP) m.GetLParam(typeof(NMTBGETINFOTIP));
				if(req.iItem == Dialog.idcommand) 
				{
					string text = "Contains Zaldaren projects and templates";
					// The text is padded with nulls to cchTextMax and cut to exactly that length;
					// with a limit of 80, the 40-character text is followed by 40 nulls.
					text = text.PadRight(req.cchTextMax, '\0');
					Marshal.Copy(text.ToCharArray(0, req.cchTextMax), 0, req.pszText, req.cchTextMax);
					return true;
				}
			}
			return false;
		}

		private static bool TBCheckButton(ref Message msg)
		{
			return WMCommand(ref msg);
		}

		private static bool WMCommand(ref Message msg)
		{
			const int dlg = 1148;
			const int button = 1152;
			const int setcontroltext = 1128;

			IntPtr intptrWP = msg.WParam;
			// Runs only when the low word of wParam equals Dialog.idcommand. The text of control
			// dlg (up to 260 characters) is saved first so it can be put back afterwards.
			if(gdi32.LoWord(intptrWP.ToInt32()) == Dialog.idcommand) 
			{
				StringBuilder text = new StringBuilder(260, 260);
				user32.GetDlgItemText(msg.HWnd, dlg, text, text.Capacity);

				IntPtr hwnd0 = user32.GetDlgItem(msg.HWnd, button);
				IntPtr hwnd1 = user32.GetDlgItem(msg.HWnd, dlg);
				IntPtr ctrlh = IntPtr.Zero;

				if(user32.GetFocus() != hwnd0) 
				{
					ctrlh = user32.SetFocus(hwnd0);
				}

				user32.SendMessage(hwnd0, Messages.WM_SETREDRAW, 0, 0);
				user32.SendMessage(hwnd1, Messages.WM_SETREDRAW, 0, 0);

				try  
				{
					string initdir = ProjectFolder.DefaultFolder;
					IntPtr intptrSrc = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(initdir + '\0');
					user32.SendMessage(msg.HWnd, setcontroltext, button, intptrSrc.ToInt32());
					// SendMessage returns only after the dialog has processed the text, so the
					// unmanaged string can be freed right after.
					System.Runtime.InteropServices.Marshal.FreeHGlobal(intptrSrc);
					// Sends a WM_COMMAND for control id 1 with that control's handle, as a click
					// on it would, while the folder path is in place.
					user32.SendMessage(msg.HWnd, Messages.WM_COMMAND, gdi32.MakeLong(1, 0), user32.GetDlgItem(msg.HWnd, 1).ToInt32());
				}
				finally 
				{
					// Focus, redraw (turned back on in reverse order) and the saved text are
					// restored even if the command throws.
					if(ctrlh != IntPtr.Zero) user32.SetFocus(ctrlh);
					
					user32.SendMessage(hwnd1, Messages.WM_SETREDRAW, 1, 0);
					user32.SendMessage(hwnd0, Messages.WM_SETREDRAW, 1, 0);

					IntPtr intptrSrc = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(text.ToString() + '\0');
					user32.SendMessage(msg.HWnd, setcontroltext, button, intptrSrc.ToInt32());
					System.Runtime.InteropServices.Marshal.FreeHGlobal(intptrSrc);
				}

				return true;
			}
			return false;
		}

		static bool WMSizing(ref Message msg) 
		{
			user32.InvalidateRect(msg.HWnd, IntPtr.Zero, false);
			
			// When Dialog.minheight is set and the proposed height is below
			// Dialog.filedialogminheight, the dragged edge is moved. Dragging a bottom edge with
			// Top 100 and minheight 300 sets Bottom to 400; any other edge with Bottom 500 sets
			// Top to 200.
			if(Dialog.minheight > 0) 
			{
				RECT enforceSize =(RECT) msg.GetLParam(typeof(RECT));
				if(enforceSize.Height < Dialog.filedialogminheight) 
				{
					SizingFlags flags = (SizingFlags) msg.WParam.ToInt32();
					if(flags == SizingFlags.Bottom || flags == SizingFlags.BottomLeft || flags == SizingFlags.BottomRight)
						enforceSize.Bottom = enforceSize.Top + Dialog.minheight;
					else 
						enforceSize.Top = enforceSize.Bottom - Dialog.minheight;
					Marshal.StructureToPtr(enforceSize, msg.LParam, false);
					return true;
				}
			}
			return false;
		}

		static bool WMSysCommand(ref Message msg) 
		{
			int command = msg.WParam.ToInt32();
			if(command == 0xF100) 
			{
				user32.RedrawWindow(msg.HWnd, IntPtr.Zero, IntPtr.Zero, RedrawWindowFlag.RDW_INVALIDATE | RedrawWindowFlag.RDW_ALLCHILDREN);
			}
			return false;
		}

		static bool WMWindowPosChanging(ref Message msg) 
		{
			WINDOWPOS position = (WINDOWPOS) msg.GetLParam(typeof(WINDOWPOS));
			// When the window is about to be shown, the view mode saved in Dialog.ViewMode is sent
			// as a WM_COMMAND to the SHELLDLL_DefView child.
			if((((int) position.flags) & ((int) SWPFlags.SWP_SHOWWINDOW)) > 0) 
			{
				IntPtr parent = user32.FindWindowEx(msg.HWnd, IntPtr.Zero, "SHELLDLL_DefView", IntPtr.Zero);
				if(parent != IntPtr.Zero) 
				{
					user32.SendMessage(parent, Messages.WM_COMMAND, (int) Dialog.ViewMode, 0);
				}
			}
			return false;
		}

		static bool WMParentNotify(ref Message msg) 
		{
			// When a child is destroyed, the current mode of the SysListView32 inside
			// SHELLDLL_DefView is stored in Dialog.ViewMode for WMWindowPosChanging to reapply.
			if(gdi32.LoWord((int) msg.WParam) == (int) Messages.WM_DESTROY) 
			{
				IntPtr parent = user32.FindWindowEx(msg.HWnd, IntPtr.Zero, "SHELLDLL_DefView", IntPtr.Zero);
				if(parent != IntPtr.Zero) 
				{
					IntPtr listview = user32.FindWindowEx(parent, IntPtr.Zero, "SysListView32", IntPtr.Zero);
					if(listview != IntPtr.Zero) 
					{
						ListViewMode mode = (ListViewMode) ((int) user32.SendMessage(listview, Messages.LVM_GETVIEW, 0, 0));
						switch(mode) 
						{
							case ListViewMode.Details:
								Dialog.ViewMode = ViewMode.Details;
								break;
							case ListViewMode.List:
								Dialog.ViewMode = ViewMode.List;
								break;
							case ListViewMode.Tile:
								Dialog.ViewMode = ViewMode.Tile;
								break;
							case ListViewMode.SmallIcon:
								Dialog.ViewMode = ViewMode.SmallIcon;
								break;
							case ListViewMode.Icon:
								Dialog.ViewMode = ViewMode.LargeIcon;
								int width = (int) user32.SendMessage(listview, Messages.LVM_GETITEMSPACING, 0, 0);
								// Icon view with item spacing wider than the system icon spacing
								// counts as thumbnails; a spacing low word of 100 against a system
								// width of 75 gives Thumbnail.
								if(gdi32.LoWord(width) > SystemInformation.IconSpacingSize.Width)
									Dialog.ViewMode = ViewMode.Thumbnail;
								break;
						}
					}
				}
			}
			return false;
		}

		public bool PreFilterMessage(ref System.Windows.Forms.Message m)
		{
			if(m.Msg == WMessages.WM_NOTIFY) 
				return WMNotify(ref m);
			else if(m.Msg == (int) Messages.WM_COMMAND) 
				return WMCommand(ref m);
			else if(m.Msg == WMessages.WM_SIZING) 
				return WMSizing(ref m);
			else if(m.Msg == WMessages.WM_PARENTNOTIFY) 
				return WMParentNotify(ref m);
			else if(m.Msg == (int) Messages.WM_WINDOWPOSCHANGING) 
				return WMWindowPosChanging(ref m);
			// WM_UPDATEUISTATE forces a redraw of the window and its children without erasing, and
			// the message is still passed on.
			if(m.Msg == WMessages.WM_UPDATEUISTATE) 
			{
				user32.RedrawWindow(m.HWnd, IntPtr.Zero, IntPtr.Zero, RedrawWindowFlag.RDW_INVALIDATE | RedrawWindowFlag.RDW_NOERASE | RedrawWindowFlag.RDW_ALLCHILDREN);
			}

			return false;
		}
	}
}
