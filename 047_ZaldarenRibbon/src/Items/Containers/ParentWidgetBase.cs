/*
 * Base class for widgets that contain child widgets. Children come from a lazily created Items
 * collection followed by subclass-supplied ExtraItems, and the two together form AllItems. Drawing
 * paints background and adornments first, then paints the children clipped and shifted by an
 * optional scrolling viewport, then paints fixed content that does not scroll. Mouse events are
 * moved into viewport coordinates and handed to the direct child under the pointer, which is
 * remembered in mouseOverItem between calls. The class also computes tab and keytip order across
 * nested containers, tracks whether any child is visible, and passes host, visibility, measure and
 * viewport changes down to its children.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Ribbon.Items.Menuing;
using System.Text.RegularExpressions;
using Zaldaren.Ribbon; using Button = Zaldaren.Ribbon.Items.Button;
using Zaldaren.Ribbon.Controls;

namespace Zaldaren.Ribbon.Items.Containers
{
	[Designer(typeof(ParentWidgetDesigner))]
	public abstract class ParentWidgetBase : WidgetBase
	{
		/// <summary>
		/// Created only on first access through Items, so HasItems reads this field directly to
		/// avoid creating an empty collection.
		/// </summary>
		private WidgetCollection items;
		private bool hasVisibleItems;

		/// <summary>
		/// The direct child that received the last routed mouse event. It stays set until the
		/// pointer moves to another child, the pointer leaves, or the child is removed.
		/// </summary>
		private WidgetBase mouseOverItem;
		/// <summary>
		/// Scroll position of the content inside viewportBounds. The scroll is mirrored on X when
		/// RightToLeft is set.
		/// </summary>
		private Point viewportOffset;
		private Rectangle viewportBounds;

		#region Constructor

		protected ParentWidgetBase()
		{

		}

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
			if (disposing && HasItems)
			{
				// The children are copied into an array first, so the loop walks a fixed snapshot
				// even if disposing a child changes the collection.
				WidgetBase[] widgetArray = new WidgetBase[this.Items.Count];
				Items.CopyTo(widgetArray, 0);
				for (int i = 0; i < widgetArray.Length; i++)
				{
					widgetArray[i].Dispose();
				}

				// ExtraItems are owned here as well. They are disposed only when HasItems is true,
				// which they alone can make true.
				for (int i = 0; i < ExtraItems.Length; i++)
				{
					ExtraItems[i].Dispose();
				}
			}

			base.Dispose(disposing);
		}
        #endregion

        #region Rendering

        internal override void Draw(RenderingContext context)
		{
			if (Bounds == Rectangle.Empty) return;

			// The background and adornments are drawn before any clip or transform, so they never
			// scroll with the viewport.
			DrawBackground(context);

			if (Adorner != null) Adorner.DrawAdornments(context);

			System.Drawing.Drawing2D.GraphicsContainer container = null;
			
			if (ViewportBoundsCore != Rectangle.Empty)
			{
				// The text hint is read before BeginContainer and assigned again inside the
				// container, so the scrolled foreground keeps the caller's hint.
				System.Drawing.Text.TextRenderingHint textHint = context.Graphics.TextRenderingHint;
				container = context.Graphics.BeginContainer();
				context.Graphics.TextRenderingHint = textHint;
				context.Graphics.SetClip(ViewportBoundsCore);
				// Example: offset (20,10) left to right moves the content left 20 and up 10, so a
				// child at x=50 paints at x=30. In RightToLeft the content moves right by 20
				// instead.
				context.Graphics.TranslateTransform(
					RightToLeft ? ViewportOffsetCore.X : -ViewportOffsetCore.X,
					-ViewportOffsetCore.Y
					);
			}

			DrawForeground(context);

			// Closing the container restores the clip and transform, so DrawFixedForeground paints
			// in unscrolled coordinates.
			if (container != null) context.Graphics.EndContainer(container);
			DrawFixedForeground(context);
		}

		public virtual void EnsureChildVisible(WidgetBase child)
		{
		}

		protected virtual void DrawFixedForeground(RenderingContext context)
		{
		}

		protected virtual Rectangle ViewportBoundsCore
		{
			get { return viewportBounds; }
			set
			{
				if (value != viewportBounds)
				{
					viewportBounds = value;
					// Only a real change triggers a repaint.
					InvalidateDrawing();
				}
			}
		}

		protected Point ViewportOffsetCore
		{
			get { return viewportOffset; }
			set
			{
				if (value != viewportOffset)
				{
					viewportOffset = value;
					InvalidateDrawing();
					// Children are told about the scroll so they can react to their new on-screen
					// position.
					OnViewportChanged();
				}
			}
		}
        #endregion

        protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
		{
			return new ParentWidgetAccessibleObject(this);
		}

		internal class ParentWidgetAccessibleObject : WidgetBaseAccessibleObject
		{
			private ParentWidgetBase widget;

			public ParentWidgetAccessibleObject(ParentWidgetBase widget) : base(widget)
			{
				this.widget = widget;
			}

			public override int GetChildCount()
			{
				// Accessibility children are AllItems, so extra items are exposed after the
				// regular items, by the same index.
				return widget.AllItems.Count;
			}

			public override System.Windows.Forms.AccessibleObject GetChild(int index)
			{
				return widget.AllItems[index].AccessibleObject;
			}

			protected override System.Windows.Forms.AccessibleRole DefaultRole
			{
				get
				{
					return System.Windows.Forms.AccessibleRole.Pane;
				}
			}
		}

		internal virtual KeyTip[] GetKeyTips()
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			// Nested containers contribute their own descendants' tips, and their own tip comes
			// last. Hidden widgets and their whole subtrees are skipped.
			foreach(WidgetBase widget in AllItems)
			{
				if(widget.Visible)
				{
					ParentWidgetBase parentWidget = widget as ParentWidgetBase;
					if(parentWidget != null)
					{
						list.AddRange(parentWidget.GetKeyTips());
					}
					else
					{
						// A leaf gets a keytip only when it has a non-empty key and is a tab stop.
						if(widget.QuickAccessKey.Length > 0 && widget.TabStop)
						{
							list.Add(new KeyTip(widget, widget.QuickAccessKey));
						}
					}
				}
			}

			if(QuickAccessKey.Length > 0 && TabStop)
			{
				list.Add(new KeyTip(this, QuickAccessKey));
			}
			return (KeyTip[])list.ToArray(typeof(KeyTip));
		}

		public bool ContainsIndirectly(WidgetBase widget)
		{
			if(widget == null) throw new ArgumentNullException("widget");
			// The walk starts at the widget's parent, so ContainsIndirectly(this) is false. For
			// example, with this > Group > Button, Button yields Group and then this, so the
			// result is true.
			while(true)
			{
				widget = widget.ParentItem;
				if(widget == this) return true;

				if(widget == null) break;
			}
			return false;
		}

		/// <summary>
		/// Gets the next top most {WidgetBase} that is visible, a tab stop
		/// and is not hidden from the current view.
		/// </summary>
		/// <param name="startWidget">The child widget that is looking for the next item.</param>
		/// <param name="forward">True, if you want to look forward in the widget tree.  False, looking backwards (this affects the order in the widget list)</param>
		public WidgetBase GetNextItem(WidgetBase startWidget, bool forward)
		{
			// An unknown or foreign start point makes the search begin at this container itself.
			if(startWidget == null || !ContainsIndirectly(startWidget))
			{
				startWidget = this;
			}

			WidgetBase widget = startWidget;

			if(forward)
			{
				// Starting from the container means entering it at its first focusable descendant,
				// or at its last one when going backwards.
				if(widget == this && HasItems)
				{
					WidgetBase childItem = GetFirstFocusableChildItem(forward);
					if(childItem != null)
					{
						return childItem;
					}
				}

				// Climbs one level per pass. At each level it searches the siblings after the
				// current widget, then moves up to the parent. Reaching this container without a
				// match ends with null.
				while(widget != this)
				{
					AllItemsEnumerable allItems = widget.ParentItem.AllItems;
					int index = allItems.IndexOf(widget);
					WidgetBase child = null;

					for(int i = index + 1; i < allItems.Count; i++)
					{
						if(allItems[i].Visible && !allItems[i].HiddenFromCurrentView)
						{
							// Going forward, a sibling that is itself a tab stop wins before its
							// contents are searched.
							if(allItems[i].TabStop)
							{
								child = allItems[i];
								break;
							}
							else if(allItems[i] is ParentWidgetBase)
							{
                                child = ((ParentWidgetBase) allItems[i]).GetFirstFocusableChildItem(true);
								if(child != null)
								{
									break;
								}
							}
						}
					}

					if(child != null)
					{
						return child;
					}

					widget = widget.ParentItem;
				}
			}
			else
			{
				if(widget == this && HasItems)
				{
					WidgetBase childItem = GetFirstFocusableChildItem(forward);
					if(childItem != null)
					{
						return childItem;
					}
				}

				while(widget != this)
				{
					AllItemsEnumerable allItems = widget.ParentItem.AllItems;
					int index = allItems.IndexOf(widget);
					WidgetBase child = null;

					for(int i = index - 1; i >= 0; i--)
					{
						if(allItems[i].Visible && !allItems[i].HiddenFromCurrentView)
						{
							// Going backward, a container's last focusable descendant is tried
							// before the container itself, mirroring the forward order.
							if(allItems[i] is ParentWidgetBase)
							{
                                child = ((ParentWidgetBase) allItems[i]).GetFirstFocusableChildItem(false);
								if(child != null)
								{
									break;
								}
							}
							if(allItems[i].TabStop)
							{
								child = allItems[i];
								break;
							}
						}
					}

					if(child != null)
					{
						return child;
					}

					widget = widget.ParentItem;
				}
			}

			if(widget != this) return widget;
			return null;
		}

		internal WidgetBase GetFirstFocusableChildItem(bool forward)
		{
			if(HasItems)
			{
				AllItemsEnumerable items = this.AllItems;


				if(forward)
				{
					// Forward search returns the first visible, shown tab stop, or otherwise
					// descends into each container child in order.
					for(int i = 0; i < items.Count; i++)
					{
						if(items[i].Visible && !items[i].HiddenFromCurrentView && items[i].TabStop)
						{
							return items[i];
						}
						else if(items[i] is ParentWidgetBase && !items[i].HiddenFromCurrentView)
						{
                            WidgetBase subChild = ((ParentWidgetBase) items[i])
                                .GetFirstFocusableChildItem(forward);

							if(subChild != null)
							{
								return subChild;
							}
						}
					}
				}
				else
				{
					// Backward search walks from the last item and tries each container's contents
					// before testing the item as a tab stop.
					for(int i = items.Count - 1; i >= 0; i--)
					{
						if(items[i] is ParentWidgetBase && !items[i].HiddenFromCurrentView)
						{
                            WidgetBase subChild = ((ParentWidgetBase) items[i])
                                .GetFirstFocusableChildItem(forward);

							if(subChild != null)
							{
								return subChild;
							}
						}
						else if(items[i].Visible && !items[i].HiddenFromCurrentView && items[i].TabStop)
						{
							return items[i];
						}
					}
				}
			}

			return null;
		}

		protected internal override void OnInheritedVisibleChanged()
		{
			base.OnInheritedVisibleChanged();

			if(HasItems)
			{
				// Only Items are notified here; ExtraItems receive no visibility propagation from
				// this method.
				foreach(WidgetBase widget in this.Items)
				{
					widget.OnInheritedVisibleChanged();
				}
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if(HasItems)
			{
				foreach(WidgetBase widget in this.Items)
				{
					widget.OnInheritedVisibleChanged();
				}
			}
		}

		#region ViewportBounds

		/// <summary>
		/// Offsets a descendant's bounds by the scrolling viewport offsets (ViewportOffset)
		/// of this widget and its parents.
		/// </summary>
		/// <param name="item">The child item that is making this call.</param>
		/// <param name="bounds">The {Rectangle} that should be adjusted.</param>
		/// <returns>The adjusted {Rectangle}.</returns>
		public Rectangle AdjustDescendentBounds(WidgetBase item, Rectangle bounds)
		{
			// Ancestors apply their offsets first, recursively up to the root, so each scrolling
			// level shifts the rectangle once.
			if(ParentItem != null)
			{
				bounds = ParentItem.AdjustDescendentBounds(this, bounds);
			}

			// Only direct children are shifted by this level; deeper descendants were already
			// shifted through their own parents. Example: parent offset (0,30) and this offset
			// (10,0), left to right, move (100,100) to (100,70) and then to (90,70).
			if(item.ParentItem == this && !ExcludedFromScrollableViewport(item))
			{
				bounds.Offset(
						RightToLeft ? viewportOffset.X : -viewportOffset.X, 
						-viewportOffset.Y
					);
			}

			return bounds;
		}

		/// <summary>
		/// Subclasses return true for children that stay fixed while the viewport scrolls; hit
		/// testing and bounds adjustment then skip the offset for them.
		/// </summary>
		protected virtual bool ExcludedFromScrollableViewport(WidgetBase item)
		{
			return false;
		}

		protected internal override void OnViewportChanged()
		{
			foreach(WidgetBase widget in this.AllItems)
			{
				widget.OnViewportChanged();
			}
		}
        #endregion

        protected override void OnAddedToHost(SandRibbonControlBase hostControl)
        {
			base.OnAddedToHost(hostControl);

			foreach(WidgetBase widget in AllItems)
			{
				widget.SetHostControl(hostControl);
			}
		}

		protected override void OnRemovedFromHost(SandRibbonControlBase hostControl)
		{
			base.OnRemovedFromHost (hostControl);

			foreach(WidgetBase widget in AllItems)
			{
				widget.SetHostControl(null);
			}
		}

	
		protected internal virtual void OnChildItemsChanged()
		{
			// Passing false invalidates only this widget's measure, not the children's.
			InvalidateMeasure(false);

			// Clears the hover target when that child is no longer present, so later mouse events
			// are not sent to it.
			if (!AllItems.Contains(mouseOverItem))
				mouseOverItem = null;

			UpdateAcceleratorTable();
		}

        protected internal virtual void OnWidgetAdded(WidgetBase widget)
		{
			// Adding a visible child can only turn the flag on, so no rescan is needed.
			if(!HasVisibleItems && widget.Visible)
			{
				SetHasVisibleItems(true);
			}
		}

		protected internal virtual void OnWidgetRemoved(WidgetBase widget)
		{
			// A rescan is needed only when the removed child may have been the visible one.
			if(HasVisibleItems && widget.Visible)
			{
				ScanForVisibleItems();
			}
		}

		internal void OnChildVisibleChanged(WidgetBase widget)
		{
			// A child becoming visible settles the flag at once. Any other change rescans all
			// Items.
			if(!HasVisibleItems && widget.Visible)
			{
				SetHasVisibleItems(true);
				return;
			}

			ScanForVisibleItems();
		}

		private void ScanForVisibleItems()
		{
			// Only Items count toward HasVisibleItems; ExtraItems are not scanned.
			foreach(WidgetBase loopWidget in this.Items)
			{
				if(loopWidget.Visible)
				{
					SetHasVisibleItems(true);
					return;
				}
			}
			SetHasVisibleItems(false);
		}

		protected internal override void Measure(RenderingContext context)
		{
			// Children are measured before base.Measure runs for this widget.
			foreach(WidgetBase widget in this.Items)
			{
				widget.Measure(context);
			}

			base.Measure (context);
		}

		#region InvalidateDrawing

		internal override void InvalidateMeasureCore(bool includeChildren)
		{
			base.InvalidateMeasureCore(includeChildren);

			if(includeChildren && HasItems)
			{
				foreach(WidgetBase widget in this.Items)
				{
					widget.InvalidateMeasureCore(true);
				}
			}
		}
        #endregion

        protected override void DrawForeground(RenderingContext context)
		{
			base.DrawForeground (context);

			// Items are drawn in collection order, so later items paint over earlier ones.
			// ExtraItems are not drawn here.
			foreach(WidgetBase widget in this.Items)
			{
				if(widget.Visible && !widget.HiddenFromCurrentView)
				{
					widget.Draw(context);
				}
			}
		}

		#region GetItemAt
		internal WidgetBase GetItemAt(Point position)
		{
			return GetItemAt(position, true, true);
		}

		internal WidgetBase GetItemAt(Point position, bool recurse, bool translate)
		{
			// A point inside the viewport is converted to content coordinates by adding the scroll
			// offset. Example: offset (0,40) maps (10,15) to (10,55).
			if(viewportBounds != Rectangle.Empty && viewportBounds.Contains(position) && translate)
			{
				position.Offset(
					RightToLeft ? -viewportOffset.X : viewportOffset.X, 
					viewportOffset.Y
					);
			}

			// An empty viewport means no scrolling region, so this block is skipped entirely.
			if(viewportBounds != Rectangle.Empty && !viewportBounds.Contains(position))
			{
				// Outside the viewport only items that are excluded from the
				// viewport scrolling can be hit.
				foreach(WidgetBase widget in this.AllItems)
				{
					if(widget.Visible && !widget.HiddenFromCurrentView && widget.Bounds.Contains(position) && ExcludedFromScrollableViewport(widget))
					{
                        ParentWidgetBase parent = widget as ParentWidgetBase;

                        if (parent != null && recurse)
                        {
                            // The recursion uses the default overload, so the child container
                            // applies its own viewport translation.
                            return parent.GetItemAt(position);
                        }

						return widget;
					}
				}
			}

			foreach(WidgetBase widget in this.AllItems)
			{
				if(widget.Visible && !widget.HiddenFromCurrentView)
				{
					if(widget.Bounds.Contains(position))
					{
                        ParentWidgetBase parentWidget = widget as ParentWidgetBase;
                        if (parentWidget != null && recurse)
                        {
                            return parentWidget.GetItemAt(position);
                        }

						return widget;
					}
				}
			}

			// A point on this container but on no child returns the container itself; a point
			// outside returns null.
			if(this.Bounds.Contains(position))
			{
				return this;
			}

			return null;
		}

		private System.Windows.Forms.MouseEventArgs TranslateMouse(System.Windows.Forms.MouseEventArgs e)
		{
			// A point outside the viewport, or any point when the viewport is empty, passes
			// through unchanged.
			if(viewportBounds.Contains(e.X, e.Y))
			{
				return new System.Windows.Forms.MouseEventArgs(
					e.Button, 
					e.Clicks, 
					RightToLeft ? e.X - viewportOffset.X : e.X + viewportOffset.X, 
					e.Y + viewportOffset.Y,
					e.Delta);
			}
			else
			{
				return e;
			}
		}
        #endregion

        protected internal override void OnMouseDoubleClick(System.Windows.Forms.MouseEventArgs e)
		{
			e = TranslateMouse(e);

			base.OnMouseDoubleClick(e);

			// The hover target is re-resolved before forwarding, so the click goes to the child
			// actually under the pointer.
			CheckForMouseOverItem(e);
			if(mouseOverItem != null)
			{
				mouseOverItem.OnMouseDoubleClick(e);
			}
		}

		protected internal override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			e = TranslateMouse(e);

			base.OnMouseDown(e);

			CheckForMouseOverItem(e);
			if(mouseOverItem != null)
			{
				mouseOverItem.OnMouseDown(e);
			}
		}

		protected internal override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			e = TranslateMouse(e);

			// No new hit test happens here, so the release goes to the child that last received
			// the press or move.
			base.OnMouseUp(e);
			if(mouseOverItem != null)
				mouseOverItem.OnMouseUp(e);
		}

		protected internal override void OnMouseLostCapture()
		{
			base.OnMouseLostCapture();

			if(mouseOverItem != null)
				mouseOverItem.OnMouseLostCapture();
		}

		protected internal override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			e = TranslateMouse(e);

			base.OnMouseMove(e);
			
			// While the host holds capture, moves keep going to the current child without
			// re-hit-testing, which keeps drags bound to one child.
			if(HostControl.Capture)
			{
				if(mouseOverItem != null)
					mouseOverItem.OnMouseMove(e);
			}
			else
			{
				CheckForMouseOverItem(e);
				if(mouseOverItem != null)
				{
					mouseOverItem.OnMouseMove(e);
				}
			}
		}

		private void CheckForMouseOverItem(System.Windows.Forms.MouseEventArgs e)
		{
			// The event is already translated, so translate is false. Recurse is false, so only
			// the direct child is chosen, and it does its own routing.
			WidgetBase newMouseOverItem = GetItemAt(new Point(e.X, e.Y), false, false);

			if( newMouseOverItem != null
				&& !newMouseOverItem.Enabled)
			{
				// Disabled children are treated as empty space and receive no events.
				newMouseOverItem = null;
			}

			if(mouseOverItem != newMouseOverItem)
			{
				// A hit on the container's own area means no child is hovered.
				if(newMouseOverItem == this) // full bounds
				{
					newMouseOverItem = null;
				}

				if(mouseOverItem != null)
				{
					// The previous child gets a leave notice before the target switches; no enter
					// call is made for the new one.
					mouseOverItem.OnMouseLeave();
				}

				mouseOverItem = newMouseOverItem;
			}
		}

		protected internal override void OnMouseLeave()
		{
			base.OnMouseLeave();

			if(mouseOverItem != null)
			{
				mouseOverItem.OnMouseLeave();
				mouseOverItem = null;
			}
		}

		protected internal virtual WidgetBase[] ExtraItems 
		{
			get
			{
				// Returns a new empty array on each call. Subclasses override this to add items
				// that live outside Items.
				return new WidgetBase[] {};
			}
		}

		#region Properties

		/// <summary>
		/// Gets an enumerable object that indexes the items followed by the extra items.
		/// </summary>
		internal AllItemsEnumerable AllItems
		{
			get
			{
				// A new enumerable is built on each access, so the result reflects the current
				// Items and ExtraItems.
				return new AllItemsEnumerable(this.Items, ExtraItems);
			}
		}

		[Browsable(false)]
		public override System.Windows.Forms.Keys Shortcut
		{
			get
			{
				return base.Shortcut;
			}
			set
			{
				base.Shortcut = value;
			}
		}

		private bool ShouldSerializeShortcut()
		{
			// Follows the ShouldSerialize naming pattern used by designer serialization, so
			// Shortcut is written only when set.
			return Shortcut != System.Windows.Forms.Keys.None;
		}

        [Browsable(false)]
        public bool HasVisibleItems
        {
            get
            {
                return this.hasVisibleItems;
            }
        }

		internal void SetHasVisibleItems(bool value)
		{
			if(value != hasVisibleItems) 
			{
				hasVisibleItems = value;
				OnHasVisibleItemsChanged();
			}
		}

		protected virtual void OnHasVisibleItemsChanged()
		{
		}
		
		[Browsable(false)]
		public virtual Type[] SuggestedChildTypes
		{
			get
			{
				return new Type[] {};
			}
		}

		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public WidgetCollection Items
        {
            get
            {
                if(this.items == null)
                {
                    this.items = new WidgetCollection(this);
                }
                return this.items;
            }
        }

        [Browsable(false)]
        public bool HasItems
        {
            get
            {
                // True when either source has children. It never forces Items to be created.
                return (this.items != null && this.items.Count > 0) || ExtraItems.Length > 0;
            }
        }

			
		[Browsable(false)]
		public override bool UseForeColor
		{
			get
			{
				return base.UseForeColor;
			}
			set
			{
				base.UseForeColor = value;
			}
		}

		[Browsable(false)]
		public override string QuickAccessKey
		{
			get
			{
				return base.QuickAccessKey;
			}
			set
			{
				base.QuickAccessKey = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string GroupName
		{
			get
			{
				return base.GroupName;
			}
			set
			{
				base.GroupName = value;
			}
		}

		[Browsable(false)]
		public override SuperToolTip ToolTip
		{
			get
			{
				return base.ToolTip;
			}
			set
			{
				base.ToolTip = value;
			}
		}

		[Browsable(false)]
		public override Image Image
		{
			get
			{
				return base.Image;
			}
			set
			{
				base.Image = value;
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
		
		protected internal virtual bool CanParentItem(WidgetBase item)
		{
			// An item cannot parent itself.
			if(item == this)
			{
				return false;
			}

			// The ancestor check runs for containers, and for menu items or buttons when this
			// widget has a popup widget. These are the only kinds that could lead back into this
			// chain.
			if(item is ParentWidgetBase || (GetPopupWidget() != null && (item is MenuItem || item is Button)))
			{
				WidgetBase itemParentItem = this;
				while(itemParentItem.ParentItem != null)
				{
					itemParentItem = itemParentItem.ParentItem;
					if(itemParentItem == item) return false;

                    // A popup's chain continues through its PopupHost, so an item that owns the
                    // popup is also rejected. The walk stops when a popup has no host.
                    if (itemParentItem is Popup)
                    {
                        itemParentItem = ((Popup) itemParentItem)
                            .PopupHost;
                        if (itemParentItem == null)
                        {
                            break;
                        }
                        if (itemParentItem == item) return false;
                    }
				}
			}
			return true;
		}
        #endregion
    }
}
