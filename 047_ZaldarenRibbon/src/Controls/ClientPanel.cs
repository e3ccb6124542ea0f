using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Zaldaren.Ribbon.Design.Controls;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Controls
{
	/// <summary>
	/// Panel that hosts client content and draws shadows around its child controls.
	/// </summary>
	[Designer(typeof(ClientPanelDesigner))]
	[ToolboxBitmap(typeof(ClientPanel), "ClientPanel.png")]
	public class ClientPanel : Panel
	{
		#region Instance Member - RightToLeftLayout

		private bool rightToLeftLayout;
		#region Instance Member - DrawShadows

		/// <summary>
		/// Shadows are on by default, matching the DefaultValue attribute on DrawShadows.
		/// </summary>
		private bool drawShadows = true;

		
		#endregion
		[Category("Appearance")]
		[Localizable(true)]
		[DefaultValue(false)]
		[Description("Indicates whether the control layout is right-to-left when the RightToLeft property is set to Yes.")]
		internal virtual bool RightToLeftLayout
		{
			get { return rightToLeftLayout; }
			set
			{
				if (value != rightToLeftLayout)
				{
					rightToLeftLayout = value;
					// The extended style is only read at window creation, so the handle must be
					// rebuilt for the mirroring change to take effect.
					if (RightToLeft == RightToLeft.Yes) RecreateHandle();

					ApplyDoubleBuffering();
				}
			}
		}

		#endregion

		#region Constructors

		public ClientPanel()
			: base()
		{
			// Default the panel to fill its parent.
			if (Dock != DockStyle.Fill) Dock = DockStyle.Fill;

			// ResizeRedraw repaints the whole panel on resize so the shadows at the old size do
			// not linger.
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);

			ApplyDoubleBuffering();
		}

		private void ApplyDoubleBuffering()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}
		#endregion

		#region Overrides

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;

				if (RightToLeft == RightToLeft.Yes && RightToLeftLayout)
				{
					// Turn on the bits to mirror output (WS_EX_LAYOUTRTL | WS_EX_NOINHERITLAYOUT)...
					cp.ExStyle |= 0x00400000 | 0x00100000;
					// and take off the right-to-left reading bits (WS_EX_RIGHT | WS_EX_RTLREADING | WS_EX_LEFTSCROLLBAR)
					// as the mirrored layout already handles them.
					cp.ExStyle &= ~(0x00001000 | 0x00002000 | 0x00004000);
				}

				return cp;
			}
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// An empty or negative area has nothing to draw, so rendering is skipped.
			if (ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0)
				return;

			if (Manager != null)
			{
				Manager.Renderer.DrawClientPanelBackground(pevent.Graphics, ClientRectangle);
			}
			else
			{
				base.OnPaintBackground(pevent);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0)
				return;

			if (DrawShadows)
			{
				// Draw the shadows around visible controls
				Color dropShadow = Color.FromArgb(50, Color.Black);

				foreach (Control item in Controls)
				{
					// Ignore invisible controls
					if (!item.Visible) continue;

					// Ignore transparent controls
					if (item.BackColor.A != 255) continue;
					
					Rectangle shadowArea = item.Bounds;
					
					// Shrink by one pixel, we don't want the shadow to overlap the control itself
					shadowArea.Inflate(-1, -1);

					// Move the area slightly so that is shows and the bottom and right
					shadowArea.Offset(1, 1);

					// The shadow is drawn in the panel behind the children, so only its part
					// outside the child bounds stays visible.
					DrawingMethods.DrawDropShadow(e.Graphics, shadowArea, 10, dropShadow);
				}
			}
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);

			if (DrawShadows)
			{
				// Children may have moved or resized, so the whole panel is repainted to redraw
				// their shadows.
				Invalidate();
			}
		}
		#endregion

		#region Public Layout

		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Indicates whether shadows are drawn around child controls.")]
		public bool DrawShadows
		{
			get
			{ return this.drawShadows; }
			set
			{
				this.drawShadows = value;
				// The panel is repainted even when the value does not change.
				Invalidate();
			}
		}

		[DefaultValue(typeof(DockStyle), "Fill")]
		public override DockStyle Dock
		{
			get { return base.Dock; }
			set { base.Dock = value; }
		}

		#endregion

		#region Manager Management

		/// <summary>
		/// Gets and sets the manager responsible for the control.
		/// </summary>
		[Category("Behavior")]
		[Description("The manager responsible for the control.")]
		[DefaultValue(typeof(RibbonManager), null)]
		public RibbonManager Manager
		{
			get { return this.manager; }

			set
			{
				// Changing managers unregisters from the old one first, so the panel is never
				// registered with two managers.
				if (value != this.manager)
				{
					// Disconnect from the old manager
					if (this.manager != null) manager.UnregisterNormalControl(this);

					this.manager = value;

					// Connect to the new manager
					if (this.manager != null) manager.RegisterNormalControl(this);

					Invalidate();
				}
			}
		}

		private RibbonManager manager;
		#endregion

		#region Scrolling

		protected override void WndProc(ref Message m)
		{
			// WM_VSCROLL or WM_HSCROLL
			if (m.Msg == 0x0115 || m.Msg == 0x0114)
			{
				// Repaint while scrolling so that the shadows around the child controls
				// are redrawn in their new positions
				Invalidate();
			}

			base.WndProc(ref m);
		}
		#endregion
	}
}
