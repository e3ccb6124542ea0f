/*
 * Docks a fixed-height status bar to the bottom of its parent and paints its background through
 * the working renderer. On a RibbonForm it pins itself to the bottom of the form's display
 * rectangle and draws rounded frame corners when DWM is off and the form is not maximized. It
 * keeps a gripper-eligibility flag up to date on resize, parent change, handle creation and
 * ShowGripper changes. Each change of that flag makes the extended or main strip re-measure.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Ribbon.Design.Controls;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Items.Specialized;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Ribbon.Controls
{
	[Designer(typeof(StatusBarDesigner))]
	[ToolboxBitmap(typeof(StatusBar), "StatusBar.png")]
	public class StatusBar : SandRibbonControlBase
	{
		private bool showGripperEligible;
		private bool showGripper = true;
		/// <summary>
		/// Computed lazily, once per process, from Control.DefaultFont. Example: a default font
		/// height of 13 gives 22.
		/// </summary>
		protected static int statusBarHeight;
		private static bool calculatedMetrics;
		public StatusBar()
		{
			Dock = DockStyle.Bottom;
			RedirectNonClientMessages = true;
			RootWidget = new StatusBarRoot();
			RootWidget.Items.Add(new StatusBarStrip());
		}
		private static void CalculateMetrics()
		{
			statusBarHeight = Control.DefaultFont.Height + 9;
			calculatedMetrics = true;
		}
		internal static int STATUSBARHEIGHT
		{
			get
			{
				if (!calculatedMetrics)
					CalculateMetrics();
				return statusBarHeight;
			}
		}
		/// <summary>
		/// The requested height is always replaced. Inside a RibbonForm, position and width are
		/// also forced so the bar spans the bottom of the form's display rectangle.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			height = STATUSBARHEIGHT;
			RibbonForm form = this.Parent as RibbonForm;
			if (form != null)
			{
				Rectangle rect = form.DisplayRectangle;
				x = rect.X;
				y = rect.Bottom - STATUSBARHEIGHT;
				width = rect.Width;
			}
			base.SetBoundsCore(x, y, width, height, specified);
		}
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground(pevent);
			if (this.ClientRectangle.Width <= 0 || this.ClientRectangle.Height <= 0)
				return;

			WorkingRenderer.DrawStatusBarBackground(pevent.Graphics,this.ClientRectangle);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.ClientRectangle.Width <= 0 || this.ClientRectangle.Height <= 0)
				return;

			// Draw our bottom edge.
			RibbonForm form = this.Parent as RibbonForm;
			// Arcs are drawn in 10x10 boxes at the bottom corners: 90 to 180 degrees on the left
			// and 0 to 90 on the right. Both are offset by the form border width. The smoothing
			// mode is restored afterwards.
			if (form != null && !form.IsDwmEnabled && form.WindowState != FormWindowState.Maximized)
			{
				SmoothingMode smoothMode = e.Graphics.SmoothingMode;
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				using (Pen pen = new Pen(form.IsActive ? WorkingRenderer.ColorTable.ActiveWindowFrameBorder : WorkingRenderer.ColorTable.InactiveWindowFrameBorder, 1.8f))
				{
					e.Graphics.DrawArc(pen, -(float)form.BorderSize.Width, (float)(ClientRectangle.Height - 10), 10, 10, 90, 90);
					e.Graphics.DrawArc(pen, (float)(ClientRectangle.Width + form.BorderSize.Width - 2 - 10), (float)(ClientRectangle.Height - 10), 10, 10, 0, 90);
				}
				e.Graphics.SmoothingMode = smoothMode;
			}
		}

		/// <summary>
		/// Returns false before the handle exists, true in design mode, and otherwise true only
		/// when the top-level ancestor window is not maximized.
		/// </summary>
		private bool ShouldShowGripper()
		{
			// Decide whether we should show the gripper.

			// First, check the basic flag.
			if (!ShowGripper)
			{
				return false;
			}
			if (this.IsHandleCreated)
			{
				// if we are in design mode, return true
				if (DesignMode) return true;

				// See if our owner form is maximized.
				IntPtr root = Win32.GetAncestor(this.Handle, 2u);  // GA_ROOT
				if (root != IntPtr.Zero)
				{
					return !Win32.IsZoomed(root);
				}
			}
			// We won't show if our conditions failed.
			return false;
		}
		/// <summary>
		/// Acts only when eligibility changes. It re-measures the extended strip if present, or
		/// else the main strip, so the gripper's space is recalculated.
		/// </summary>
		private void TestGripperEligibility()
		{
			bool nowEligible = ShouldShowGripper();
			if (nowEligible != this.showGripperEligible)
			{
				this.showGripperEligible = nowEligible;
				if (this.ExtendedStrip != null)
				{
					this.ExtendedStrip.InvalidateMeasure();
				}
				else if (this.MainStrip != null)
				{
					MainStrip.InvalidateMeasure();
				}
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			TestGripperEligibility();
		}
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			TestGripperEligibility();
		}
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			TestGripperEligibility();
		}

		internal bool ShowGripperEligible
		{
			get
			{
				return showGripperEligible;
			}
		}

		protected internal override bool ParticipateInKeyboardFocus
		{
			get
			{
				return false;
			}
		}
		protected internal override Color DefaultTextColor
		{
			get
			{
				return this.WorkingRenderer.ColorTable.StatusBarText;
			}
		}

		private StatusBarRoot Root
		{
			get
			{
				return RootWidget as StatusBarRoot;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public StatusBarStrip MainStrip
		{
			get
			{
				return Root.MainStrip;
			}
			set
			{
				Root.MainStrip = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public StatusBarStrip ExtendedStrip
		{
			get
			{
				return Root.ExtendedStrip;
			}
			set
			{
				Root.ExtendedStrip = value;
			}
		}
		[Category("Layout")]
		[DefaultValue(true)]
		[Description("Indicates whether the main strip is stretched to fill all available space in the status bar.")]
		[Obsolete("This property is no longer used.", true)]
		public bool StretchMainStrip
		{
			get
			{
				return Root.StretchMainStrip;
			}
			set
			{
				Root.StretchMainStrip = value;
			}
		}
		protected override System.Drawing.Size DefaultSize
		{
			get
			{
				return new System.Drawing.Size(200, STATUSBARHEIGHT);
			}
		}

		[DefaultValue(typeof(DockStyle), "Bottom")]
		public override DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				base.Dock = value;
			}
		}
		[Category("Behavior")]
		[DefaultValue(true)]
		[Description("Indicates whether a resize gripper will be shown for the form.")]
		public bool ShowGripper
		{
			get
			{
				return this.showGripper;
			}
			set
			{
				this.showGripper = value;
				TestGripperEligibility();
			}
		}
	}
}
