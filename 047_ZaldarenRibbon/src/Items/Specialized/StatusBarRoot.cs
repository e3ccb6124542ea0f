using System;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Items.Specialized
{
	/// <summary>
	/// The root widget of a status bar: the main strip on the near side, taking the room the
	/// extended strip (on the far side, with its own background) leaves.
	/// </summary>
	[ToolboxItem(false)]
	internal class StatusBarRoot : ParentWidgetBase
	{
		private bool stretchMainStrip = true;

		/// <summary>The first strip of the status bar.</summary>
		public StatusBarStrip MainStrip
		{
			get { return Items.Count > 0 ? Items[0] as StatusBarStrip : null; }
			set { SetStrip(0, value); }
		}

		/// <summary>The second strip of the status bar, shown on the far side.</summary>
		public StatusBarStrip ExtendedStrip
		{
			get { return Items.Count > 1 ? Items[1] as StatusBarStrip : null; }
			set { SetStrip(1, value); }
		}

		/// <summary>Whether the main strip takes all the room the extended strip leaves.</summary>
		public bool StretchMainStrip
		{
			get { return stretchMainStrip; }
			set
			{
				stretchMainStrip = value;
				InvalidateMeasure(false);
			}
		}

		private void SetStrip(int index, StatusBarStrip strip)
		{
			if (index < Items.Count)
			{
				if (Items[index] == strip)
					return;
				Items.RemoveAt(index);
			}
			if (strip != null)
				Items.Insert(Math.Min(index, Items.Count), strip);
		}

		protected override Size MeasureCore(RenderingContext context)
		{
			Size size = Size.Empty;
			foreach (WidgetBase item in Items)
			{
				if (!item.Visible)
					continue;
				size.Width += item.DesiredSize.Width + item.Margin.Horizontal;
				size.Height = Math.Max(size.Height, item.DesiredSize.Height + item.Margin.Vertical);
			}
			return size;
		}

		protected override void LayoutCore()
		{
			Rectangle bounds = Bounds;
			StatusBarStrip main = MainStrip;
			StatusBarStrip extended = ExtendedStrip;
			int extendedWidth = 0;
			if (extended != null && extended.Visible)
			{
				extendedWidth = extended.DesiredSize.Width + extended.Margin.Horizontal;
				int x = RightToLeft ? bounds.X : bounds.Right - extendedWidth;
				extended.Layout(new Rectangle(x + extended.Margin.Left, bounds.Y + extended.Margin.Top,
					extended.DesiredSize.Width, bounds.Height - extended.Margin.Vertical));
			}
			if (main != null && main.Visible)
			{
				int width = stretchMainStrip ? bounds.Width - extendedWidth - main.Margin.Horizontal : main.DesiredSize.Width;
				int x = RightToLeft ? bounds.Right - width - main.Margin.Right : bounds.X + main.Margin.Left;
				main.Layout(new Rectangle(x, bounds.Y + main.Margin.Top, Math.Max(0, width), bounds.Height - main.Margin.Vertical));
			}
		}
	}
}
