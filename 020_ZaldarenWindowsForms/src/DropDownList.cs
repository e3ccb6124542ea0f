/*
 * A flat drop-down button. It draws its frame and arrow from an embedded image strip and opens a
 * Popup that holds a CatalogView. The Down flag tracks whether the popup is open: mouse clicks
 * toggle it, and the popup's close and cancel events reset it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;

namespace Zaldaren.Windows.Forms
{
	public class DropDownList : BaseButton
	{
		/// <summary>
		/// Loaded from the Zaldaren.Drawing resources on first draw and released in Dispose.
		/// </summary>
		private Bitmap b;
		private Popup popup;
		private CatalogView view = new CatalogView();
		

		public DropDownList()
		{
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			BackColor = ZaldarenColors.ControlBackColor;
		}
		/// <summary>
		/// Event handlers are unhooked before the popup is disposed. The view is disposed even if
		/// no popup was ever created.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && b != null)
			{
				b.Dispose();
				b = null;
			}
			if(disposing && popup != null)
			{
				popup.Closed -= new EventHandler(popup_Closed);
				popup.PopupCancel -= new PopupCancelEventHandler(popup_PopupCancel);
				popup.Dispose();
				popup = null;
			}
			if(disposing)
				view.Dispose();
			base.Dispose (disposing);
		}

		protected override Size DefaultSize
		{
			get{return new Size(90, 22);}
		}

		#region Mouse Handlers
		/// <summary>
		/// A click on the right 15 pixels calls ShowPopUp, which itself closes the popup when Down
		/// is set. Elsewhere the toggle is done here, so both areas open or close the popup.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			if(e.X > Width - 15)
				ShowPopUp();
			else
			{
				if(Down)
					HidePopUp();
				else
					ShowPopUp();
			}
		}
		#endregion

		#region Draw Commands
		/// <summary>
		/// Picks a 14x22 cell from the strip by its x offset: 42 when idle, 14 on hover, and 28
		/// when pressed or open, with the later checks taking precedence. The cell is drawn at the
		/// control's right edge.
		/// </summary>
		protected override void DoDraw(Graphics g)
		{
			if(b == null)
			{
				Assembly a = GetAssembly("Zaldaren.Drawing");
				b = (Bitmap)Image.FromStream(
					a.GetManifestResourceStream("Zaldaren.Drawing.Resources.DropDown.png"));
			}

		    int left = 42;
            int top = 0;

            int width = 14;
            int height = 22;

            Color backcolor = BackColor;

            if(IsMouseInControl)
				left = 14;

			if(IsMouseDown || Down)
				left = 28;

            // The hover back colour is used while hovered, pressed or open.
            if(left != 42)
                backcolor = ZaldarenColors.ControlHoverBackColor;


            g.FillRectangle(GDICache.GetSolidBrush(backcolor), ClientRectangle);
            g.DrawRectangle(GDICache.GetPen(ZaldarenColors.ControlFrameColor), new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width-1, ClientRectangle.Height-1));
            ImagingHelper.StretchDraw(
				g, 
				new Rectangle(ClientRectangle.Right-width, 0, width, height),
				new Rectangle(left, top, width, height),
				b);
		}
		#endregion


		#region Popup Commands
		/// <summary>
		/// The popup and its view are set up once and reused on later openings.
		/// </summary>
		private void ShowPopUp()
		{
			if(popup == null)
			{
				popup = new Popup();
				popup.ShowCloseButton = false;
				popup.ShowTitle = false;
				popup.Closed += new EventHandler(popup_Closed);
				popup.PopupCancel += new PopupCancelEventHandler(popup_PopupCancel);
				view.Dock = DockStyle.Fill;
				view.BorderStyle = BorderStyle.None;
				view.DrawDivider = false;
				view.ShowGrid = false;
				popup.Controls.Add(view);
			}
			if(!Down)
			{
				Popup.Show(popup, FindForm(), PointToScreen(new Point(0, Height)));
				popup.ActiveControl = view;
				view.Focus();
				Down = true;
				Invalidate();
			}
			else
				HidePopUp();
		}
		private void HidePopUp()
		{
			popup.CancelPopup();
			Down = false;
			Invalidate();
		}

		private void popup_Closed(object sender, EventArgs e)
		{
			Down = false;
			Invalidate();
		}

		/// <summary>
		/// The cancel is ignored while the mouse is down over the button, so OnMouseDown decides
		/// whether the popup closes or reopens.
		/// </summary>
		private void popup_PopupCancel(object sender, PopupCancelEventArgs e)
		{
			if(IsMouseDown)
				return;
			Down = false;
			Invalidate();
		}
		#endregion
	}
}
