/*
 * Docks a toolbar whose root widget is a ToolBarStrip and which paints its background through the
 * working renderer. With AutoSizeDepth on, the dimension across the layout direction (height when
 * horizontal, width when vertical) follows the measured size. The last size set by the caller is
 * remembered separately, and that size is restored when AutoSizeDepth is turned off.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Design.Controls;
using Zaldaren.Ribbon.Items.Containers.Strips;

namespace Zaldaren.Ribbon.Controls
{
	[Designer(typeof(ToolBarDesigner))]
	[ToolboxBitmap(typeof(ToolBar), "ToolBar.png")]
	public class ToolBar : SandRibbonControlBase
	{
		public ToolBar()
		{
			Dock = DockStyle.Top;
			RootWidget = new ToolBarStrip();
			// In the designer, measures run synchronously instead of being posted.
			ImmediateMeasureInDesignMode = true;
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			if (this.ClientRectangle.Width <= 0 || this.ClientRectangle.Height <= 0)
				return;

			WorkingRenderer.DrawToolBarBackground(pevent.Graphics, this.ClientRectangle);
		}

		/// <summary>
		/// Stores the measured size. With AutoSizeDepth on, it resizes only the depth, and only
		/// when the size actually changes.
		/// </summary>
		protected override void SetDesiredSize(Size desiredSize)
		{
			this.measuredSize = desiredSize;
			if (this.AutoSizeDepth)
			{
				Size sz = (this.LayoutDirection == LayoutDirection.Horizontal) ?
					new Size(Size.Width, measuredSize.Height) : new Size(measuredSize.Width, Size.Height);
				if (sz != Size)
					Size = sz;
			}
		}
		private Size desiredSize;
		private Size measuredSize;
		/// <summary>
		/// The requested width and height are recorded before the depth is overridden, so
		/// desiredSize keeps what the caller asked for. Example: horizontal, caller height 40,
		/// measured 26 gives an actual height of 26 while desiredSize.Height stays 40.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			if ((specified & BoundsSpecified.Height) != 0)
				this.desiredSize.Height = height;
			if ((specified & BoundsSpecified.Width) != 0)
				this.desiredSize.Width = width;
			if (this.AutoSizeDepth)
			{
				// Depth is the second dimension (i.e, for horizontal, it's the height)
				if (this.LayoutDirection == LayoutDirection.Horizontal)
				{
					height = measuredSize.Height;
				}
				else
				{
					width = measuredSize.Width;
				}
			}
			base.SetBoundsCore(x, y, width, height, specified);
		}

		[Category("Layout")]
		[DefaultValue(typeof(LayoutDirection), "Horizontal")]
		[Description("Indicates the direction of layout for items in the toolbar.")]
		public LayoutDirection LayoutDirection
		{
			get
			{
				if (RootStrip != null)
				{		
					return RootStrip.LayoutDirection;
				}
				return LayoutDirection.Horizontal;
			}
			set
			{
				RootStrip.LayoutDirection = value;
			}
		}
		[Category("Layout")]
		[DefaultValue(true)]
		[Description("Indicates whether the depth of the control will be calculated automatically.")]
		public bool AutoSizeDepth
		{
			get
			{
				return this.autoSize;
			}
			set
			{
				if (value != autoSize)
				{
					autoSize = value;
					if (autoSize)
					{
						// Setting Size goes through SetBoundsCore, which would overwrite
						// desiredSize with the measured depth. It is saved and restored so that
						// turning AutoSizeDepth off later returns to the caller's size.
						Size saved = desiredSize;
						Size = (this.LayoutDirection == LayoutDirection.Horizontal) ?
							new Size(Size.Width, measuredSize.Height) : new Size(measuredSize.Width, Size.Height);
						desiredSize = saved;
					}
					else
						Size = desiredSize;
				}
			}
		}
		internal bool AutoSize
		{
			get
			{
				return this.autoSize;
			}
		}
		private bool autoSize = true;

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
				return this.WorkingRenderer.ColorTable.RibbonText;
			}
		}
		[DefaultValue(typeof(DockStyle), "Top")]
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
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WidgetCollection Items
		{
			get
			{
				return RootStrip.Items;
			}
		}
		[Browsable(false)]
		public ToolBarStrip RootStrip
		{
			// A direct cast, so a root widget that is not a ToolBarStrip throws
			// InvalidCastException.
			get
			{
				return (ToolBarStrip)RootWidget;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				RootWidget = value;
			}
		}
	}
}
