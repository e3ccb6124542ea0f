using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;

namespace Zaldaren.Ribbon.Items
{
	/// <summary>
	/// The base of every ribbon item. A widget is measured (<see cref="Measure"/> stores its
	/// <see cref="DesiredSize"/>: its content's size plus its padding), then laid out by its parent (<see cref="Layout"/> sets its
	/// <see cref="Bounds"/>), then drawn (<see cref="Draw"/>). Mouse input, activation, hot state
	/// and animations are routed to it by its host control and its parent.
	/// </summary>
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	[Designer(typeof(WidgetDesigner))]
	public abstract class WidgetBase : Component
	{
		// Layout results written by the parent strip while it lays out its items.
		internal int layoutExtent;
		internal int layoutExtentSize;
		internal int layoutDepth;
		internal int layoutDepthSize;
		internal bool layoutShouldChevron;

		private string text = string.Empty;
		private Image image;
		private SuperToolTip toolTip;
		private Keys shortcut = Keys.None;
		private bool useForeColor;
		private Color foreColor = SystemColors.ControlText;
		private string quickAccessKey = string.Empty;
		private string groupName = string.Empty;
		private WidgetEdges? margin;
		private WidgetEdges? padding;
		private bool stretch;
		private bool visible = true;
		private bool enabled = true;
		protected internal bool hot;
		private bool newGroup;
		private bool hiddenFromCurrentView;
		private object tag;
		private string name = string.Empty;
		private Font font;
		private bool tabStop;
		private string accessibleName;
		private Guid guid;
		private AccessibleRole accessibleRole = AccessibleRole.Default;

		protected internal Rectangle bounds;
		private Size desiredSize;
		private bool measureInvalid = true;

		private ParentWidgetBase parentItem;
		private SandRibbonControlBase hostControl;
		private IAdorner adorner;
		private AnimationContext animationContext;
		private AccessibleObject accessibleObject;

		/// <summary>Raised when a layout gives the widget other bounds.</summary>
		public event EventHandler BoundsChanged;

		/// <summary>Raised when the widget is activated (clicked, or chosen by keyboard).</summary>
		public event EventHandler Activate;

		/// <summary>Raised when <see cref="Text"/> changes.</summary>
		public event EventHandler TextChanged;

		/// <summary>Raised when a property that a shortcut to the widget mirrors changes.</summary>
		public event EventHandler PropertiesChanged;

		/// <summary>Raised when <see cref="Visible"/> changes.</summary>
		public event EventHandler VisibleChanged;

		/// <summary>Raised when <see cref="Enabled"/> changes.</summary>
		public event EventHandler EnabledChanged;

		protected WidgetBase()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (animationContext != null)
				{
					StopAnimation();
				}

				if (parentItem != null && parentItem.Items.Contains(this))
				{
					parentItem.Items.Remove(this);
				}
			}

			base.Dispose(disposing);
		}

		#region Appearance

		/// <summary>Gets or sets the text of the widget.</summary>
		[Category("Appearance")]
		[DefaultValue("")]
		[Localizable(true)]
		public virtual string Text
		{
			get { return text; }
			set
			{
				if (value == null)
					value = string.Empty;
				if (value != text)
				{
					text = value;
					OnTextChanged(EventArgs.Empty);
					InvalidateMeasure(false);
				}
			}
		}

		protected virtual void OnTextChanged(EventArgs e)
		{
			TextChanged?.Invoke(this, e);
			OnPropertiesChanged(EventArgs.Empty);
		}

		/// <summary>Raises <see cref="PropertiesChanged"/>.</summary>
		protected void OnPropertiesChanged(EventArgs e)
		{
			PropertiesChanged?.Invoke(this, e);
		}

		/// <summary>The text as a menu shows it: the widget's text, or its tooltip's title when it has none.</summary>
		internal string GetText()
		{
			if (text.Length == 0 && toolTip != null)
				return toolTip.FeatureName;
			return text;
		}

		/// <summary>Gets or sets the image of the widget.</summary>
		[Category("Appearance")]
		[DefaultValue(null)]
		[Localizable(true)]
		public virtual Image Image
		{
			get { return image; }
			set
			{
				if (value != image)
				{
					image = value;
					InvalidateMeasure(false);
				}
			}
		}

		/// <summary>Gets or sets the tooltip shown for the widget.</summary>
		[Category("Behavior")]
		[DefaultValue(null)]
		public virtual SuperToolTip ToolTip
		{
			get { return toolTip; }
			set { toolTip = value; }
		}

		/// <summary>Gets or sets the keyboard shortcut of the widget.</summary>
		[Category("Behavior")]
		[DefaultValue(Keys.None)]
		public virtual Keys Shortcut
		{
			get { return shortcut; }
			set
			{
				if (value != shortcut)
				{
					shortcut = value;
					UpdateAcceleratorTable();
				}
			}
		}

		/// <summary>Gets or sets whether the text is drawn in <see cref="ForeColor"/>.</summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		public virtual bool UseForeColor
		{
			get { return useForeColor; }
			set
			{
				useForeColor = value;
				InvalidateDrawing();
			}
		}

		/// <summary>Gets or sets the foreground colour of the widget.</summary>
		[Category("Appearance")]
		public virtual Color ForeColor
		{
			get { return foreColor; }
			set
			{
				foreColor = value;
				InvalidateDrawing();
			}
		}

		/// <summary>The shortcut as a menu shows it, such as "Ctrl+S"; empty for none.</summary>
		protected string ShortcutString
		{
			get { return GetFriendlyShortcut(shortcut); }
		}

		/// <summary>
		/// Formats a key combination with the Keys type converter, dropping the "D" of digit keys
		/// ("Ctrl+D1" gives "Ctrl+1"); Keys.None gives an empty string.
		/// </summary>
		internal static string GetFriendlyShortcut(Keys keys)
		{
			if (keys == Keys.None)
				return string.Empty;

			string result = TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString(keys);
			if (result.Length >= 3 && result[result.Length - 3] == '+' && result[result.Length - 2] == 'D')
				result = result.Substring(0, result.Length - 2) + result.Substring(result.Length - 1);
			return result;
		}

		/// <summary>Gets or sets the key tip (accelerator) of the widget.</summary>
		[Category("Behavior")]
		[DefaultValue("")]
		[Localizable(true)]
		public virtual string QuickAccessKey
		{
			get { return quickAccessKey; }
			set { quickAccessKey = value ?? string.Empty; }
		}

		/// <summary>Gets or sets the name of the group of mutually exclusive items.</summary>
		[Category("Behavior")]
		[DefaultValue("")]
		public virtual string GroupName
		{
			get { return groupName; }
			set { groupName = value ?? string.Empty; }
		}

		/// <summary>Gets or sets the font; null uses the default font.</summary>
		[Category("Appearance")]
		[DefaultValue(null)]
		public Font Font
		{
			get { return font ?? GetDefaultFont(); }
			set
			{
				font = value;
				InvalidateMeasure(false);
			}
		}

		/// <summary>The font used when none is set: the host control's.</summary>
		internal virtual Font GetDefaultFont()
		{
			if (parentItem != null)
				return parentItem.Font;
			return hostControl != null ? hostControl.Font : Control.DefaultFont;
		}

		#endregion

		#region Layout properties

		/// <summary>Gets or sets the space around the widget.</summary>
		[Category("Layout")]
		public virtual WidgetEdges Margin
		{
			get { return margin ?? DefaultMargin; }
			set
			{
				margin = value;
				InvalidateMeasure(false);
			}
		}

		private bool ShouldSerializeMargin()
		{
			return margin.HasValue && margin.Value != DefaultMargin;
		}

		private void ResetMargin()
		{
			margin = null;
			InvalidateMeasure(false);
		}

		/// <summary>Gets or sets the space between the widget's edge and its content.</summary>
		[Category("Layout")]
		public virtual WidgetEdges Padding
		{
			get { return padding ?? DefaultPadding; }
			set
			{
				padding = value;
				InvalidateMeasure(false);
			}
		}

		private bool ShouldSerializePadding()
		{
			return padding.HasValue && padding.Value != DefaultPadding;
		}

		private void ResetPadding()
		{
			padding = null;
			InvalidateMeasure(false);
		}

		protected virtual WidgetEdges DefaultMargin
		{
			get { return WidgetEdges.Empty; }
		}

		protected virtual WidgetEdges DefaultPadding
		{
			get { return WidgetEdges.Empty; }
		}

		/// <summary>Gets or sets whether the widget stretches to take spare room in its strip.</summary>
		[Category("Layout")]
		[DefaultValue(false)]
		public virtual bool Stretch
		{
			get { return stretch; }
			set
			{
				if (value != stretch)
				{
					stretch = value;
					InvalidateMeasure(false);
				}
			}
		}

		/// <summary>Whether the widget is laid out right to left: its host's setting.</summary>
		[Browsable(false)]
		public virtual bool RightToLeft
		{
			get
			{
				if (parentItem != null)
					return parentItem.RightToLeft;
				return hostControl != null && hostControl.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
			}
		}

		/// <summary>Whether keyboard navigation stops at the widget.</summary>
		[Category("Behavior")]
		[DefaultValue(false)]
		public virtual bool TabStop
		{
			get { return tabStop; }
			set { tabStop = value; }
		}

		/// <summary>Gets or sets the role reported to accessibility clients; Default uses the widget's own.</summary>
		[Category("Accessibility")]
		[DefaultValue(AccessibleRole.Default)]
		public AccessibleRole AccessibleRole
		{
			get { return accessibleRole; }
			set { accessibleRole = value; }
		}

		/// <summary>The identity under which the ribbon saves the widget's state.</summary>
		[Browsable(false)]
		public Guid Guid
		{
			get
			{
				if (guid == Guid.Empty)
					guid = Guid.NewGuid();
				return guid;
			}
			set { guid = value; }
		}

		/// <summary>Gets or sets the name reported to accessibility clients.</summary>
		[Category("Accessibility")]
		[DefaultValue(null)]
		public string AccessibleName
		{
			get { return accessibleName; }
			set { accessibleName = value; }
		}

		/// <summary>Gets or sets the description reported to accessibility clients.</summary>
		[Category("Accessibility")]
		[DefaultValue("")]
		public string AccessibleDescription { get; set; } = string.Empty;

		/// <summary>The size the widget asked for when last measured.</summary>
		[Browsable(false)]
		public Size DesiredSize
		{
			get { return desiredSize; }
		}

		/// <summary>The bounds given to the widget by its last layout, in host coordinates.</summary>
		[Browsable(false)]
		public Rectangle Bounds
		{
			get { return bounds; }
		}

		/// <summary>The bounds less the padding.</summary>
		[Browsable(false)]
		public Rectangle BoundsWithoutPadding
		{
			get
			{
				WidgetEdges p = Padding;
				return new Rectangle(bounds.X + p.Left, bounds.Y + p.Top,
					Math.Max(0, bounds.Width - p.Horizontal), Math.Max(0, bounds.Height - p.Vertical));
			}
		}

		/// <summary>The area that is repainted when the widget is invalidated.</summary>
		protected virtual Rectangle DrawingBounds
		{
			get { return bounds; }
		}

		/// <summary>Whether a separator goes before the widget in its strip.</summary>
		[Browsable(false)]
		public bool NewGroup
		{
			get { return newGroup; }
		}

		internal void SetNewGroup(bool value)
		{
			newGroup = value;
		}

		/// <summary>Whether the widget is hidden because it did not fit (chevroned).</summary>
		[Browsable(false)]
		public bool HiddenFromCurrentView
		{
			get { return hiddenFromCurrentView; }
		}

		internal void SetHiddenFromCurrentView(bool value)
		{
			hiddenFromCurrentView = value;
		}

		#endregion

		#region State

		/// <summary>Gets or sets whether the widget is shown.</summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool Visible
		{
			get { return visible; }
			set
			{
				if (value != visible)
				{
					visible = value;
					OnVisibleChanged(EventArgs.Empty);
				}
			}
		}

		protected virtual void OnVisibleChanged(EventArgs e)
		{
			if (parentItem != null)
			{
				parentItem.OnChildVisibleChanged(this);
				parentItem.InvalidateMeasure(false);
			}

			VisibleChanged?.Invoke(this, e);
		}

		/// <summary>Called when the visibility of an ancestor changes.</summary>
		protected internal virtual void OnInheritedVisibleChanged()
		{
		}

		/// <summary>Whether the widget and all its ancestors are visible.</summary>
		[Browsable(false)]
		public bool IsInheritedVisible
		{
			get { return visible && (parentItem == null || parentItem.IsInheritedVisible); }
		}

		/// <summary>Gets or sets whether the widget reacts to the user.</summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool Enabled
		{
			get { return enabled; }
			set
			{
				if (value != enabled)
				{
					enabled = value;
					if (!enabled && hot)
					{
						SetHot(false, HotStateChangeType.Unknown);
					}
					OnEnabledChanged(EventArgs.Empty);
					InvalidateDrawing();
				}
			}
		}

		protected virtual void OnEnabledChanged(EventArgs e)
		{
			EnabledChanged?.Invoke(this, e);
		}

		/// <summary>Whether the mouse (or keyboard focus) is on the widget.</summary>
		[Browsable(false)]
		public bool Hot
		{
			get { return hot; }
		}

		/// <summary>Sets the hot state and repaints the widget when it changes.</summary>
		internal void SetHot(bool value, HotStateChangeType changeType)
		{
			if (value != hot)
			{
				hot = value;
				OnHotChanged(changeType);
				InvalidateDrawing();
			}
		}

		protected virtual void OnHotChanged(HotStateChangeType changeType)
		{
		}

		/// <summary>The state the widget is drawn in: disabled, hot or normal.</summary>
		protected DrawState GetDrawState()
		{
			if (!Enabled)
				return DrawState.Disabled;
			return hot ? DrawState.Hot : DrawState.Normal;
		}

		/// <summary>Gets or sets user data.</summary>
		[Category("Data")]
		[DefaultValue(null)]
		[TypeConverter(typeof(StringConverter))]
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>Gets or sets the name of the widget.</summary>
		[Browsable(false)]
		public string Name
		{
			get { return Site != null ? Site.Name : name; }
			set { name = value ?? string.Empty; }
		}

		/// <summary>The designer adorner that draws on top of the widget at design time.</summary>
		internal IAdorner Adorner
		{
			get { return adorner; }
			set { adorner = value; }
		}

		/// <summary>Whether the widget is being designed.</summary>
		protected internal new bool DesignMode
		{
			get
			{
				if (base.DesignMode)
					return true;
				return hostControl != null && hostControl.Site != null && hostControl.Site.DesignMode;
			}
		}

		#endregion

		#region Parent and host

		/// <summary>The widget that holds this one.</summary>
		[Browsable(false)]
		public ParentWidgetBase ParentItem
		{
			get { return parentItem; }
		}

		internal void SetParent(ParentWidgetBase parent)
		{
			if (parent == parentItem)
				return;

			parentItem = parent;
			SetHostControl(parent != null ? parent.HostControl : null);
			OnParentChanged();
		}

		protected virtual void OnParentChanged()
		{
		}

		/// <summary>Whether the widget may be held by the given parent.</summary>
		protected internal virtual bool CanBeParentedTo(ParentWidgetBase parent)
		{
			return true;
		}

		/// <summary>The control that hosts the widget tree.</summary>
		[Browsable(false)]
		public SandRibbonControlBase HostControl
		{
			get { return hostControl; }
		}

		internal void SetHostControl(SandRibbonControlBase control)
		{
			if (control == hostControl)
				return;

			SandRibbonControlBase old = hostControl;
			if (old != null)
			{
				if (animationContext != null)
				{
					old.RemoveAnimation(this);
					animationContext = null;
				}
				hostControl = null;
				OnRemovedFromHost(old);
			}

			hostControl = control;
			if (control != null)
			{
				OnAddedToHost(control);
			}
		}

		protected virtual void OnAddedToHost(SandRibbonControlBase hostControl)
		{
		}

		protected virtual void OnRemovedFromHost(SandRibbonControlBase hostControl)
		{
		}

		/// <summary>The popup this widget belongs to, or that it owns; null if none.</summary>
		internal Popup GetPopupWidget()
		{
			WidgetBase widget = this;
			while (widget != null)
			{
				Popup popup = widget as Popup;
				if (popup != null)
					return popup;
				widget = widget.parentItem;
			}
			return null;
		}

		/// <summary>Tells the manager that accelerators (shortcuts) may have changed.</summary>
		internal virtual void UpdateAcceleratorTable()
		{
			if (parentItem != null)
			{
				parentItem.UpdateAcceleratorTable();
				return;
			}

			RibbonManager manager = hostControl != null ? hostControl.Manager : null;
			if (manager != null)
			{
				manager.UpdateAcceleratorTable();
			}
		}

		/// <summary>The type of binding a shortcut to this widget uses.</summary>
		protected internal virtual Type ShortcutBindingType
		{
			get { return typeof(ShortcutBinding); }
		}

		#endregion

		#region Measure, layout and drawing

		/// <summary>Measures the widget, storing its desired size.</summary>
		protected internal virtual void Measure(RenderingContext context)
		{
			if (!measureInvalid)
				return;

			// The padding is added here, so MeasureCore returns the content's size only.
			Size size = MeasureCore(context);
			WidgetEdges padding = Padding;
			desiredSize = new Size(size.Width + padding.Horizontal, size.Height + padding.Vertical);
			measureInvalid = false;
		}

		/// <summary>Returns the size the widget's content needs, without its padding.</summary>
		protected virtual Size MeasureCore(RenderingContext context)
		{
			return Size.Empty;
		}

		/// <summary>Places the widget in the given bounds and lays out its content.</summary>
		internal void Layout(Rectangle bounds)
		{
			Rectangle previous = this.bounds;
			this.bounds = bounds;
			LayoutCore();
			if (this.bounds != previous)
				BoundsChanged?.Invoke(this, EventArgs.Empty);
		}

		protected virtual void LayoutCore()
		{
		}

		/// <summary>
		/// Marks the widget's measurement stale and asks the host to measure again.
		/// </summary>
		public void InvalidateMeasure(bool includeChildren)
		{
			InvalidateMeasureCore(includeChildren);
		}

		/// <summary>Marks the widget's measurement (and its children's) stale.</summary>
		public void InvalidateMeasure()
		{
			InvalidateMeasure(false);
		}

		internal virtual void InvalidateMeasureCore(bool includeChildren)
		{
			measureInvalid = true;

			if (parentItem != null)
			{
				parentItem.InvalidateMeasureCore(false);
			}
			else if (hostControl != null)
			{
				hostControl.InvalidateMeasure();
			}
		}

		/// <summary>Repaints the widget.</summary>
		public void InvalidateDrawing()
		{
			if (hostControl == null || !hostControl.IsHandleCreated)
				return;

			Rectangle r = DrawingBounds;
			if (parentItem != null)
			{
				r = parentItem.AdjustDescendentBounds(this, r);
			}
			hostControl.Invalidate(r);
		}

		/// <summary>Draws the widget: background, then foreground.</summary>
		internal virtual void Draw(RenderingContext context)
		{
			if (bounds == Rectangle.Empty)
				return;

			DrawBackground(context);
			if (adorner != null)
				adorner.DrawAdornments(context);
			DrawForeground(context);
		}

		protected virtual void DrawBackground(RenderingContext context)
		{
		}

		protected virtual void DrawForeground(RenderingContext context)
		{
		}

		/// <summary>Called when an ancestor's scrolled viewport moves.</summary>
		protected internal virtual void OnViewportChanged()
		{
		}

		#endregion

		#region Mouse

		protected internal virtual void OnMouseDown(MouseEventArgs e)
		{
		}

		protected internal virtual void OnMouseUp(MouseEventArgs e)
		{
		}

		protected internal virtual void OnMouseMove(MouseEventArgs e)
		{
			if (!hot && Enabled)
			{
				SetHot(true, HotStateChangeType.GotHot);
			}
		}

		protected internal virtual void OnMouseDoubleClick(MouseEventArgs e)
		{
		}

		protected internal virtual void OnMouseLeave()
		{
			if (hot)
			{
				SetHot(false, HotStateChangeType.Unknown);
			}
		}

		protected internal virtual void OnMouseLostCapture()
		{
		}

		/// <summary>Sets the cursor while the mouse is over the widget.</summary>
		protected internal virtual void OnSetCursor(Point position)
		{
			Cursor.Current = Cursors.Default;
		}

		#endregion

		#region Activation

		/// <summary>
		/// Activates the widget as a click would. Inside an open menu, a widget that dismisses
		/// the menu is handed to the menu loop, which closes the menu and then activates it.
		/// </summary>
		public void PerformActivate()
		{
			PerformActivate(false);
		}

		internal bool PerformActivate(bool keyboard)
		{
			MenuLooper looper = MenuLoopController.ActiveLooper;
			if (looper != null && GetPopupWidget() != null && MenuLoopController.WidgetShouldDismissMenu(this))
			{
				looper.PickupCommand = new MenuCommand(this);
				return true;
			}

			return ActivateDirect(new ActivateEventArgs(keyboard));
		}

		/// <summary>Activates the widget at once, whether or not a menu is open.</summary>
		internal bool ActivateDirect(ActivateEventArgs e)
		{
			return OnActivate(e);
		}

		/// <summary>Raises <see cref="Activate"/>; returns whether the activation was handled.</summary>
		protected virtual bool OnActivate(ActivateEventArgs e)
		{
			Activate?.Invoke(this, e);
			return true;
		}

		#endregion

		#region Animation

		/// <summary>The running animation, or null.</summary>
		internal AnimationContext AnimationContext
		{
			get { return animationContext; }
		}

		/// <summary>Whether an animation is running.</summary>
		protected bool IsAnimating
		{
			get { return animationContext != null; }
		}

		/// <summary>Starts an animation of the given duration with no parameters.</summary>
		protected void StartAnimation(int duration)
		{
			StartAnimation(duration, null);
		}

		/// <summary>
		/// Starts an animation of the given duration; the host calls <see cref="OnAnimationTick"/>
		/// until it ends. Without a host, or where the host allows no animation, the animation
		/// ends at once.
		/// </summary>
		protected void StartAnimation(int duration, object parameters)
		{
			if (animationContext != null)
			{
				StopAnimation();
			}

			animationContext = new AnimationContext(this, duration, parameters);
			if (hostControl == null || !hostControl.AllowAnimation || duration <= 0)
			{
				animationContext.SetProgress(1.0);
				StopAnimation();
				return;
			}

			hostControl.AddAnimation(this);
			OnAnimationStarted(animationContext);
		}

		/// <summary>Ends the running animation.</summary>
		internal void StopAnimation()
		{
			AnimationContext context = animationContext;
			if (context == null)
				return;

			if (hostControl != null)
			{
				hostControl.RemoveAnimation(this);
			}
			animationContext = null;
			OnAnimationStopped(context);
		}

		protected internal virtual void OnAnimationTick(AnimationContext context, double progress)
		{
			InvalidateDrawing();
		}

		/// <summary>Called once a started animation runs on its host.</summary>
		protected virtual void OnAnimationStarted(AnimationContext context)
		{
		}

		protected virtual void OnAnimationStopped(AnimationContext context)
		{
			InvalidateDrawing();
		}

		#endregion

		#region Text helpers

		/// <summary>Measures text as the renderer draws it.</summary>
		protected virtual Size MeasureText(Graphics graphics, string text, Font font, TextFormattingInformation format)
		{
			return RibbonRenderer.MeasureTextStatic(graphics, text, font, format);
		}

		/// <summary>Draws the text through the renderer in the given colour (disabled text in the disabled colour).</summary>
		protected virtual void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation format, DrawState state, Color color)
		{
			context.Renderer.DrawText(context, bounds, text, font, format, state, color);
		}

		/// <summary>Draws the text in the context's text colour.</summary>
		protected void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation format, DrawState state)
		{
			DrawText(context, bounds, text, font, format, state, context.DefaultTextColor);
		}

		/// <summary>Draws the text in the given colour.</summary>
		protected void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation format, Color color)
		{
			DrawText(context, bounds, text, font, format, DrawState.Normal, color);
		}

		#endregion

		#region Accessibility

		/// <summary>The accessible object of the widget.</summary>
		[Browsable(false)]
		public AccessibleObject AccessibleObject
		{
			get
			{
				if (accessibleObject == null)
				{
					accessibleObject = CreateAccessibilityInstance();
				}
				return accessibleObject;
			}
		}

		protected virtual AccessibleObject CreateAccessibilityInstance()
		{
			return new WidgetBaseAccessibleObject(this);
		}

		/// <summary>
		/// The accessible object of a widget: its name is the widget's text, its bounds the
		/// widget's on screen.
		/// </summary>
		public class WidgetBaseAccessibleObject : AccessibleObject
		{
			private readonly WidgetBase widget;

			public WidgetBaseAccessibleObject(WidgetBase widget)
			{
				this.widget = widget;
			}

			/// <summary>The widget this object describes.</summary>
			public WidgetBase Widget
			{
				get { return widget; }
			}

			public override string Name
			{
				get
				{
					if (widget.AccessibleName != null)
						return widget.AccessibleName;
					string text = widget.Text;
					return string.IsNullOrEmpty(text) ? DefaultName : text.Replace("&", string.Empty);
				}
				set { }
			}

			protected virtual string DefaultName
			{
				get { return widget.Name; }
			}

			public override AccessibleRole Role
			{
				get { return widget.AccessibleRole != AccessibleRole.Default ? widget.AccessibleRole : DefaultRole; }
			}

			protected virtual AccessibleRole DefaultRole
			{
				get { return AccessibleRole.Client; }
			}

			public override AccessibleObject Parent
			{
				get
				{
					if (widget.ParentItem != null)
						return widget.ParentItem.AccessibleObject;
					return widget.HostControl != null ? widget.HostControl.AccessibilityObject : null;
				}
			}

			public override AccessibleStates State
			{
				get
				{
					AccessibleStates states = AccessibleStates.None;
					if (!widget.Visible || widget.HiddenFromCurrentView)
						states |= AccessibleStates.Invisible;
					if (!widget.Enabled)
						states |= AccessibleStates.Unavailable;
					if (widget.Hot)
						states |= AccessibleStates.HotTracked;
					return states;
				}
			}

			public override Rectangle Bounds
			{
				get
				{
					if (widget.HostControl == null)
						return Rectangle.Empty;
					Rectangle r = widget.Bounds;
					if (widget.ParentItem != null)
						r = widget.ParentItem.AdjustDescendentBounds(widget, r);
					return widget.HostControl.RectangleToScreen(r);
				}
			}

			public override string Help
			{
				get { return widget.ToolTip != null ? widget.ToolTip.FeatureName : null; }
			}

			public override string KeyboardShortcut
			{
				get { return widget.Shortcut != Keys.None ? widget.Shortcut.ToString() : null; }
			}
		}

		#endregion

		public override string ToString()
		{
			return GetType().Name + ": " + Text;
		}
	}
}
