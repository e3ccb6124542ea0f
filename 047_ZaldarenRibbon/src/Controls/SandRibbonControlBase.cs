/*
 * Hosts a tree of widgets inside a WinForms control. It routes mouse, cursor and hit-test messages
 * to the root widget, and paints the tree through a renderer. Changes are batched into a measure
 * pass and then a layout pass: InvalidateMeasure sets a pending flag and posts one deferred
 * measure, and layout only runs once that flag is clear. A shared 10 ms timer drives all
 * registered widget animations. The renderer comes from the RibbonManager when one is assigned,
 * and otherwise from the control's own LocalRenderer.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using Zaldaren.Ribbon.Design;
using System.Collections;
using System.Collections.Generic;
using Zaldaren.Ribbon.Items;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Ribbon.Design.Controls;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Items.Specialized;
using System.Xml;

namespace Zaldaren.Ribbon.Controls
{
	public abstract class SandRibbonControlBase : Control
	{
		/// <summary>
		/// Widgets currently animating; the timer runs only while this list is non-empty.
		/// </summary>
		private ArrayList animations;
		Timer animationTimer;
		private ParentWidgetBase rootWidget;
		private RibbonRenderer renderer;
		/// <summary>
		/// True while the last mouse position seen was inside RootWidgetBounds; it gates whether
		/// mouse events reach the root widget.
		/// </summary>
		private bool mouseInWidget = false;

		// Managers
		private RibbonManager manager;

		// Tooltips
		private SuperToolTipController tooltips;

		public event ToolTipHelpRequestedEventHandler ToolTipHelpRequested;

		private bool redirectNonClientMessages;
		private bool immediateMeasureInDesignMode;
		public virtual Form OwnerForm
		{
			get
			{
				return null;
			}
		}
		protected SandRibbonControlBase()
		{
			animations = new ArrayList();
			animationTimer = new Timer();
			animationTimer.Interval = 10;
			animationTimer.Tick += new EventHandler(OnAnimationTimerTick);

			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.Selectable, false);
			LocalRenderer = new RibbonRenderer();
		}
		/// <summary>
		/// Teardown order matters. Clearing Manager unregisters this control from its manager.
		/// Clearing pendingMeasure makes any measure still queued by BeginInvoke return without
		/// doing anything on a disposed control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				animationTimer.Dispose();

				if (tooltips != null)
				{
					this.tooltips.GetToolTip -= new SuperToolTipController.GetToolTipEventHandler(OnGetToolTip);
					this.tooltips.Dispose();
				}
				Manager = null;
				LocalRenderer.Dispose();
				RootWidget.Dispose();
				pendingMeasure = false;
			}
			base.Dispose(disposing);
		}
		internal virtual void GetState(XmlTextWriter writer)
		{
		}
		internal virtual void SetState(XmlNode stateNode, Hashtable items)
		{
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new SandRibbonControlBaseAccessibilityObject(this);
		}

		/// <summary>
		/// Exposes the control as a toolbar to accessibility clients. Its children are, index for
		/// index, the accessible objects of the root widget's AllItems list.
		/// </summary>
		internal class SandRibbonControlBaseAccessibilityObject : Control.ControlAccessibleObject
		{
			SandRibbonControlBase control;
			public SandRibbonControlBaseAccessibilityObject(SandRibbonControlBase control)
				: base(control)
			{
				this.control = control;
			}

			public override AccessibleRole Role
			{
				get
				{
					return AccessibleRole.ToolBar;
				}
			}
			public override int GetChildCount()
			{
				return this.control.RootWidget.AllItems.Count;
			}
			public override AccessibleObject GetChild(int index)
			{
				return this.control.RootWidget.AllItems[index].AccessibleObject;
			}
		}

		/// <summary>
		/// Gets the key tips defined on the top-level items in the control. 
		/// </summary>
		/// <returns>The top-level key tips.</returns>
		internal virtual KeyTip[] GetTopLevelKeyTips()
		{
			return new KeyTip[0];
		}

		protected internal virtual void OnToolTipHelpRequested(ToolTipHelpRequestEventArgs e)
		{
			if (ToolTipHelpRequested != null)
				ToolTipHelpRequested(this, e);
		}

		/// <summary>
		/// Retrieves the bounds with which to justify a tooltip for the given widget.
		/// </summary>
		/// <param name="widget">Widget to retrieve the justify bounds for.</param>
		/// <returns>Client-relative justify bounds for the given widget.</returns>
		protected virtual Rectangle GetToolTipJustifyBounds(WidgetBase widget)
		{
			Rectangle rect;
			if (widget.ParentItem != null)
			{
				rect = widget.ParentItem.AdjustDescendentBounds(widget, widget.Bounds);
			}
			else
			{
				rect = widget.Bounds;
			}
			rect.Inflate(0, 3);
			return rect;
		}

		/// <summary>
		/// Called by the tooltip controller with a client-relative point. It returns null and an
		/// empty rectangle when there is no widget or no tooltip there. Otherwise the justify
		/// bounds are converted to screen coordinates.
		/// </summary>
		private SuperToolTip OnGetToolTip(Point location, out Rectangle justifyBounds)
		{
			justifyBounds = Rectangle.Empty;
			WidgetBase wb = GetItemAt(location);
			if (wb != null && wb.ToolTip != null)
			{
				// Update the tooltip's shortcut info, in case it has changed
				wb.ToolTip.Shortcut = wb.Shortcut;

				justifyBounds = GetToolTipJustifyBounds(wb);
				justifyBounds = new Rectangle(this.PointToScreen(justifyBounds.Location), justifyBounds.Size);
				return wb.ToolTip;
			}

			return null;
		}
		private void WmCaptureChanged()
		{
			RootWidget.OnMouseLostCapture();
		}
		/// <summary>
		/// When hosted on a RibbonForm with redirection on, any point the form does not classify as
		/// client returns HTTRANSPARENT, so Windows passes the hit test to the form beneath. A
		/// widget handling WM_SETCURSOR returns early so that base processing cannot reset the
		/// cursor.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// Report transparent hit tests where the hosting form is not client area.
			if (RedirectNonClientMessages && m.Msg == 0x84)  // WM_NCHITTEST
			{
				RibbonForm form = this.Parent as RibbonForm;
				if (form != null)
				{
					Point point = form.PointToClient(MessageParameter.ToPoint(m.LParam));
					int hit = form.GetHitTest(point, ref m);

					// If we're supposed to be transparent in that location, report that.
					if (hit != 1)  // HTCLIENT
					{
						m.Result = new IntPtr(-1);  // HTTRANSPARENT
						return;
					}
				}
			}

			if (m.Msg == 0x215)  // WM_CAPTURECHANGED
			{
				WmCaptureChanged();
			}
			else if (m.Msg == 0x20)  // WM_SETCURSOR
			{
				// We need to figure out our local hit test position
				Point pt = this.PointToClient(Cursor.Position);
				WidgetBase wb = GetItemAt(pt);
				if (wb != null)
				{
					wb.OnSetCursor(pt);
					return;
				}
			}

			base.WndProc(ref m);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (mouseInWidget || this.Capture)
			{
				RootWidget.OnMouseUp(e);
			}
			base.OnMouseUp(e);
		}

		internal void TriggerDoubleClick()
		{
			OnDoubleClick(EventArgs.Empty);
		}

		/// <summary>
		/// DoubleClick carries no coordinates, so a left-button MouseEventArgs is built from the
		/// current cursor position, with a click count of 0, before it is forwarded.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);

			Point pt = this.PointToClient(Cursor.Position);
			MouseEventArgs mouse = new MouseEventArgs(MouseButtons.Left, 0, pt.X, pt.Y, 0);
			CheckForMouseInWidget(mouse);
			if (mouseInWidget)
			{
				this.RootWidget.OnMouseDoubleClick(mouse);
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			CheckForMouseInWidget(e);
			if (mouseInWidget)
			{
				RootWidget.OnMouseDown(e);
			}
		}
		/// <summary>
		/// Raises a leave on the root widget only when the pointer has crossed out of the root
		/// bounds and the mouse is not captured. During capture the widget keeps receiving moves
		/// and ups from outside its bounds.
		/// </summary>
		private void CheckForMouseInWidget(MouseEventArgs e)
		{
			bool temp = this.RootWidgetBounds.Contains(e.X, e.Y);
			if (mouseInWidget && !temp && !this.Capture)
			{
				RootWidget.OnMouseLeave();
			}

			mouseInWidget = temp;
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			CheckForMouseInWidget(e);
			if (mouseInWidget || this.Capture)
			{
				RootWidget.OnMouseMove(e);
			}
			base.OnMouseMove(e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			if (mouseInWidget)
			{
				RootWidget.OnMouseLeave();
				mouseInWidget = false;
			}
			base.OnMouseLeave(e);
		}

		protected override void OnChangeUICues(UICuesEventArgs e)
		{
			base.OnChangeUICues(e);
			this.Invalidate();
		}

		private void OnRendererRedrawRequired(object sender, System.EventArgs e)
		{
			this.Invalidate();
		}

		internal RenderingContext CreateRenderingContext(Graphics graphics)
		{
			// Popup hosts use the popup disabled-text colour; every other host uses the ribbon
			// one.
			Color disabledText = this is FloatingHostControl ? WorkingRenderer.ColorTable.PopupDisabledText : WorkingRenderer.ColorTable.RibbonDisabledText;
			return new RenderingContext(graphics, WorkingRenderer, this.Font, this.RightToLeft == RightToLeft.Yes, this.ShowMnemonics, DefaultTextColor, disabledText);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.ClientRectangle.Width <= 0 || this.ClientRectangle.Height <= 0)
				return;

			// OnEndRenderPass sits in finally so that each begin is paired with an end even if
			// drawing throws.
			using (RenderingContext rc = this.CreateRenderingContext(e.Graphics))
			{
				rc.Renderer.OnBeginRenderPass();
				try
				{
					RootWidget.Draw(rc);
				}
				finally
				{
					rc.Renderer.OnEndRenderPass();
				}
			}
			base.OnPaint(e);
		}

		public WidgetBase GetItemAt(Point position)
		{
			if (!RootWidgetBounds.Contains(position))
				return null;
			return RootWidget.GetItemAt(position);
		}

		/// <summary>
		/// Before the handle exists no measure has run, so no layout is attempted.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			// If we've been measured, then do a standard layout.
			if (IsHandleCreated)
			{
				PerformQueuedLayout();
			}
			base.OnResize(e);
		}
		protected virtual Rectangle RootWidgetBounds
		{
			get
			{
				return ClientRectangle;
			}
		}

		private delegate void MeasureNeededDelegate();
		private bool pendingMeasure;

		/// <summary>
		/// Coalesces requests: while a measure is pending, further calls return at once. Without a
		/// handle the flag stays set and OnHandleCreated performs the measure. Otherwise one
		/// PerformQueuedMeasure is posted to the message queue, or it runs synchronously in design
		/// mode when ImmediateMeasureInDesignMode is set.
		/// </summary>
		internal void InvalidateMeasure()
		{
			if (pendingMeasure)
				return;

			pendingMeasure = true;

			if (!IsHandleCreated)
				return;

			if (immediateMeasureInDesignMode && this.DesignMode)
			{
				MeasureImmediate();
				return;
			}
			this.BeginInvoke(new MeasureNeededDelegate(PerformQueuedMeasure));
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (tooltips == null)
			{
				this.tooltips = new SuperToolTipController(this);
				this.tooltips.GetToolTip += new SuperToolTipController.GetToolTipEventHandler(OnGetToolTip);
			}
			// A handle recreation does not trigger the measure here.
			if (!RecreatingHandle && pendingMeasure)
			{
				MeasureImmediate();
			}
		}

		public void MeasureImmediate()
		{
			pendingMeasure = true;
			PerformQueuedMeasure();
		}

		internal void MeasureIfNeeded()
		{
			if (pendingMeasure)
				MeasureImmediate();
		}
		/// <summary>
		/// Measures the root with a temporary Graphics and reports its desired size to the
		/// subclass, then lays out. The flag is cleared first, so a posted call that arrives after
		/// MeasureImmediate has already run does nothing.
		/// </summary>
		private void PerformQueuedMeasure()
		{
			if (!pendingMeasure)
				return;
			pendingMeasure = false;

			using (Graphics g = this.CreateGraphics())
			using (RenderingContext rc = this.CreateRenderingContext(g))
			{
				RootWidget.Measure(rc);
				SetDesiredSize(RootWidget.DesiredSize);
			}

			PerformQueuedLayout();
		}

		protected virtual void SetDesiredSize(Size desiredSize)
		{
		}

		protected override void OnRightToLeftChanged(EventArgs e)
		{
			RootWidget.InvalidateMeasure(true);
			MeasureImmediate();
			base.OnRightToLeftChanged(e);
		}
		protected override void OnFontChanged(EventArgs e)
		{
			RootWidget.InvalidateMeasure(true);
			base.OnFontChanged(e);
		}

		/// <summary>
		/// Layout depends on measured sizes, so it is skipped while a measure is pending. The
		/// completed measure calls it afterwards.
		/// </summary>
		private void PerformQueuedLayout()
		{
			if (pendingMeasure)
				return;
			RootWidget.Layout(RootWidgetBounds);
			this.PerformLayout();
			this.Invalidate();
		}

		public void ForceLayout()
		{
			this.PerformQueuedLayout();
		}

		/// <summary>
		/// The timer is enabled when the list grows from 0 to 1 entries and disabled when it drops
		/// back to 0. ArrayList accepts duplicates, so a widget added twice is ticked twice per
		/// pass and needs two removals.
		/// </summary>
		internal void AddAnimation(WidgetBase widget)
		{
			animations.Add(widget);
			if (animations.Count == 1)
			{
				animationTimer.Enabled = true;
			}
		}
		internal void RemoveAnimation(WidgetBase widget)
		{
			animations.Remove(widget);
			if (animations.Count == 0)
			{
				animationTimer.Enabled = false;
			}
		}
		/// <summary>
		/// Progress is elapsed ticks over duration. Example: start 1000, duration 200, now 1150
		/// gives 0.75. Once it exceeds 1.0 it is clamped and the animation is stopped. Walking from
		/// the end keeps the indices of the entries still to visit valid if an entry is removed
		/// during the pass.
		/// </summary>
		private void OnAnimationTimerTick(object sender, EventArgs e)
		{
			for (int i = animations.Count - 1; i >= 0; i--)
			{
				WidgetBase wb = (WidgetBase)animations[i];
				AnimationContext info = wb.AnimationContext;
				double progress = (double)(Environment.TickCount - info.StartTime) / (double)info.Duration;
				if (progress > 1.0)
				{
					info.SetProgress(1.0);
					wb.StopAnimation();
				}
				else
				{
					info.SetProgress(progress);
					wb.OnAnimationTick(info, progress);
				}
			}
		}
		/// <summary>
		/// Depth-first, pre-order, visiting Items before ExtraItems at each level. Example: items
		/// [A containing B, C] and extras [D] give A, B, C, D. The starting container itself is not
		/// added.
		/// </summary>
		internal static void RecursePopulateWidgets(ArrayList allWidgets, WidgetCollection collection, WidgetBase[] extra)
		{
			foreach (WidgetBase wb in collection)
			{
				allWidgets.Add(wb);
				ParentWidgetBase container = wb as ParentWidgetBase;
				if (container != null)
				{
					RecursePopulateWidgets(allWidgets, container.Items, container.ExtraItems);
				}
			}
			foreach (WidgetBase wb in extra)
			{
				allWidgets.Add(wb);
				ParentWidgetBase container = wb as ParentWidgetBase;
				if (container != null)
				{
					RecursePopulateWidgets(allWidgets, container.Items, container.ExtraItems);
				}
			}
		}

		protected internal virtual bool AllowAnimation
		{
			get
			{
				return !Win32.DisableRichDrawing;
			}
		}
		internal bool RedirectNonClientMessages
		{
			get { return redirectNonClientMessages; }
			set { redirectNonClientMessages = value; }
		}
		[Browsable(false)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
		protected virtual bool ShowMnemonics
		{
			get
			{
				return false;
			}
		}
		protected internal virtual bool ParticipateInKeyboardFocus
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Builds a new array on every read; the root widget is not included.
		/// </summary>
		internal WidgetBase[] AllWidgets
		{
			get
			{
				ArrayList arr = new ArrayList();
				RecursePopulateWidgets(arr, RootWidget.Items, RootWidget.ExtraItems);
				return arr.ToArray(typeof(WidgetBase)) as WidgetBase[];
			}
		}
		[Browsable(false)]
		public bool IsPopup
		{
			get
			{
				return this is FloatingHostControl;
			}
		}
		protected internal virtual Color DefaultTextColor
		{
			get
			{
				return this.WorkingRenderer.ColorTable.RibbonText;
			}
		}
		internal bool ImmediateMeasureInDesignMode
		{
			get
			{
				return this.immediateMeasureInDesignMode;
			}
			set
			{
				this.immediateMeasureInDesignMode = value;
			}
		}
		[Category("Behavior")]
		[Description("The manager responsible for the control.")]
		[DefaultValue(typeof(RibbonManager), null)]
		public RibbonManager Manager
		{
			get
			{
				return this.manager;
			}
			// Assigning the same manager is a no-op. Otherwise the old manager is unregistered
			// before the new one is registered.
			set
			{
				if (value != this.manager)
				{
					if (this.manager != null)
						this.manager.UnregisterControl(this);
					this.manager = value;
					if (this.manager != null)
						this.manager.RegisterControl(this);
				}
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonRenderer LocalRenderer
		{
			get
			{
				return renderer;
			}
			// The previous renderer is unsubscribed and disposed, so this control owns it. The new
			// value must be non-null because it is subscribed to directly, and the control
			// repaints at once.
			set
			{
				if (renderer != null)
				{
					renderer.RedrawRequired -= new System.EventHandler(this.OnRendererRedrawRequired);
					renderer.Dispose();
				}
				renderer = value;
				renderer.RedrawRequired += new System.EventHandler(this.OnRendererRedrawRequired);
				this.OnRendererRedrawRequired(this, EventArgs.Empty);
			}
		}

		[Browsable(false)]
		public RibbonRenderer WorkingRenderer
		{
			get
			{
				if (this.Manager != null)
					return this.Manager.Renderer;
				return LocalRenderer;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ParentWidgetBase RootWidget
		{
			get
			{
				return rootWidget;
			}
			// Detaches the old root from this host, attaches the new one and queues a measure.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				if (rootWidget != null)
				{
					rootWidget.SetHostControl(null);
				}
				rootWidget = value;
				rootWidget.SetHostControl(this);
				InvalidateMeasure();
			}
		}
		[Browsable(false)]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}
		[Browsable(false)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}
		[Browsable(false)]
		public override Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}
		[Browsable(false)]
		public override ImageLayout BackgroundImageLayout
		{
			get
			{
				return base.BackgroundImageLayout;
			}
			set
			{
				base.BackgroundImageLayout = value;
			}
		}
	}
}
