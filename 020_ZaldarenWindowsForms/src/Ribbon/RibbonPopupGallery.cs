namespace Zaldaren.Windows.Forms.Ribbon
{
	using System;
	using System.Windows.Forms;
	using Zaldaren.Drawing;
	using Zaldaren.Ribbon;
	using Zaldaren.Ribbon.Items;
	using Zaldaren.Ribbon.Items.Containers;
	using Zaldaren.Ribbon.Rendering;
	using Zaldaren.Runtime.InteropServices;

	/// <summary>
	/// Gallery that keeps the current button scrolled into view and holds a drag on its scrollbar
	/// while the pointer leaves it.
	/// </summary>
	public class RibbonPopupGallery : Gallery, IRibbonContextPopupProvider
	{
		/// <summary>
		/// True while the left button drags in the scrollbar strip; cleared on mouse up, mouse
		/// leave or lost capture.
		/// </summary>
		private bool scrolling;

		public RibbonPopupGallery()
		{
		}

		/// <summary>
		/// First button marked Current, or null if none is.
		/// </summary>
		public RibbonGalleryButton Selected
		{
			get
			{
				// Look for "Current"
				foreach (object o in Items)
				{
					if (o is RibbonGalleryButton b && b.Current)
					{
						return b;
					}
				}
				return null;
			}
		}

		protected override void LayoutCore()
		{
			base.LayoutCore();
			// Re-scroll after each layout, since layout can move the current button.
			InternalScrollIntoView(this, EventArgs.Empty);
		}

		public void ScrollSelectedIntoView()
		{
			if (HostControl != null && HostControl.IsHandleCreated)
			{
				// Deferred through the host's message queue so scrolling happens after pending
				// layout; without a handle it runs at once.
				HostControl.BeginInvoke(new EventHandler(InternalScrollIntoView), this, EventArgs.Empty);
			}
			else
			{
				InternalScrollIntoView(this, EventArgs.Empty);
			}
		}

		private void InternalScrollIntoView(object sender, EventArgs e)
		{
			// Skipped while the user drags the scrollbar so the view is not pulled back to the
			// selection.
			if (!scrolling)
			{
				WidgetBase widget = Selected;
				if (widget != null)
				{
					EnsureChildVisible(widget);
				}
			}
		}

		/// <summary>
		/// Invalidates the measurement of the Widget, forcing 
		/// a new measure and arrange pass to occur 
		/// </summary>
		public void InvalidateMeasure()
		{
			InvalidateMeasure(true);
		}

		/// <summary>
		/// Performs the actual work of measuring the Widget, disregarding the visiblity settings, 
		/// useful for popups and only to be called in very specific cases
		/// </summary>
		public void PerformMeasureCore(RenderingContext context)
		{
			Measure(context);
		}

		#region Mouse Wheel Scrolling Fix
		protected internal override void OnMouseMove(MouseEventArgs e)
		{
			bool perform = true;
			// During a scrollbar drag the pointer's x is replaced to keep the drag on the
			// scrollbar.
			if (e.Button == MouseButtons.Left && scrolling)
			{
				// We need to get the window location from the mouse position because we don't have a window handle to refer to yet.
				// We need to get the scroll bar width so we can offset the apparent mouse x position and achieve a response where scrolling holds
				// until the x position exceeds the popup side.

				// This check ensures we know what form the popup belongs to.
				IntPtr hwnd = user32.WindowFromPoint(new POINT(Control.MousePosition));
				if (hwnd != IntPtr.Zero)
				{
					System.Drawing.Point point = Control.MousePosition;
					RECT rect = new RECT();
					user32.GetWindowRect(hwnd, ref rect);

					// If there's no scrollbar on this gallery, this will equate to the width of the popup
					if (rect.Right - point.X > ScrollWidth)
					{
						// Fabricate a new mouse event with the x position moved to 10 pixels inside the right edge.
						int xOff = e.X + (rect.Right - 10 - point.X);
						// Only x changes; y is kept so vertical dragging still scrolls.
						MouseEventArgs raiseEvent = new MouseEventArgs(e.Button, e.Clicks, xOff, e.Y, e.Delta);
						perform = false;
						base.OnMouseMove(raiseEvent);
					}
				}
			}
			if (perform)
			{
				// Otherwise pass the original event on.
				base.OnMouseMove(e);
			}
		}

		private int ScrollWidth => SystemInformation.VerticalScrollBarWidth;

		protected internal override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				IntPtr hwnd = user32.WindowFromPoint(new POINT(Control.MousePosition));
				if (hwnd != IntPtr.Zero)
				{
					System.Drawing.Point point = Control.MousePosition;
					RECT rect = new RECT();
					user32.GetWindowRect(hwnd, ref rect);
					// A left press within one scrollbar width of the window's right edge starts a
					// scrollbar drag.
					if (rect.Right - point.X < ScrollWidth)
					{
						scrolling = true;
					}
				}
			}
		}

		protected internal override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			scrolling = false;
		}

		protected internal override void OnMouseLeave()
		{
			base.OnMouseLeave();
			scrolling = false;
		}

		protected internal override void OnMouseLostCapture()
		{
			base.OnMouseLostCapture();
			scrolling = false;
		}
		#endregion

		#region IRibbonContextPopupProvider Members

		private RibbonContextPopup contextpopup;
		public RibbonContextPopup ContextPopup
		{
			get => contextpopup;
			set
			{
				contextpopup = value;
				if (contextpopup != null)
				{
					// Any assigned context popup gets a 6-pixel regular font from the theme.
					contextpopup.Font = new DeviceIndependentFont(Metro.MetroTheme.Fontname,
						6, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel,
						gdi32.DEFAULT_CHARSET, null, true );
				}
			}
		}
		#endregion
	}
}
