/*
 * A vertical strip of menu items with a margin painted along one side. The LayoutDirection setter
 * ignores its value and keeps Vertical, and CenterLayout is always false. Only MenuItem children
 * are accepted, and group breaks also follow each item's BeginGroup. In design mode the measured
 * size is enlarged, and accessibility reports the menu as a MenuPopup.
 */
using System.ComponentModel;
using System.Drawing;
using System;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Items.Menuing
{
	[Designer(typeof(MenuStripDesigner))]
	public class Menu : StripLayout
	{
		/// <summary>
		/// Margin width in pixels; DrawBackground puts it on the left edge, or the right edge in
		/// right-to-left mode.
		/// </summary>
		internal const int MARGINWIDTH = 26;
		private bool drawMargin = true;

		public Menu()
		{
			this.ItemSpacing = 0;
			this.LayoutDirection = LayoutDirection.Vertical;
		}

		protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
		{
			return new MenuAccessibleObject(this);
		}

		protected override bool BeginsNewGroup(WidgetBase item, WidgetBase previousItem)
		{
			// The cast is covered by CanParentItem, which rejects anything that is not a MenuItem.
			MenuItem menuItem = (MenuItem)item;
			return base.BeginsNewGroup(item, previousItem) || menuItem.BeginGroup;
		}

		protected internal sealed override bool CanParentItem(WidgetBase item)
		{
			// The type test runs first, so base checks see only MenuItem instances.
			return item is MenuItem && base.CanParentItem(item);
		}

		protected override Size MeasureCore(RenderingContext context)
		{
			Size desiredSize = base.MeasureCore(context);
			if (this.DesignMode)
			{
				// Design mode keeps the width at least 130 and adds 22 to the height. A 90-wide
				// menu becomes 130 wide; a 200-wide one stays 200.
				desiredSize.Width = Math.Max(desiredSize.Width, 130);
				desiredSize.Height += 22;
			}

			return desiredSize;
		}

		protected override void DrawBackground(RenderingContext context)
		{
			base.DrawBackground(context);

			if (this.DrawMargin)
			{
				Rectangle bounds = this.Bounds;
				if (this.RightToLeft)
					bounds.X = bounds.Right - MARGINWIDTH;
				bounds.Width = MARGINWIDTH;
				context.Renderer.DrawMenuMargin(context, bounds);
			}
		}

		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Indicates whether the menu margin is drawn.")]
		public bool DrawMargin
		{
			get { return this.drawMargin; }
			set
			{
				this.drawMargin = value;
				this.InvalidateDrawing();
			}
		}

		[Browsable(false)]
		public override bool CenterLayout
		{
			get { return false; }
			set { }
		}

		public override Type[] SuggestedChildTypes
		{
			get
			{
				return new Type[] { typeof(MenuItem), typeof(MainMenuItem) };
			}
		}

		protected override WidgetEdges DefaultPadding
		{
			get { return new WidgetEdges(0, 1, 0, 1); }
		}

		[DefaultValue(LayoutDirection.Vertical)]
		public override LayoutDirection LayoutDirection
		{
			get { return base.LayoutDirection; }
			// The incoming value is ignored, so a menu can never be set to lay out in any other
			// direction.
			set{ base.LayoutDirection = LayoutDirection.Vertical;}
		}

		[DefaultValue(0)]
		public override int ItemSpacing
		{
			get { return base.ItemSpacing; }
			set { base.ItemSpacing = value; }
		}

        private sealed class MenuAccessibleObject : ParentWidgetBase.ParentWidgetAccessibleObject
        {
            public MenuAccessibleObject(Menu menu)
                : base(menu)
            {
            }

            protected override System.Windows.Forms.AccessibleRole DefaultRole
            {
                get
                {
                    return System.Windows.Forms.AccessibleRole.MenuPopup;
                }
            }
        }
	}
}
