/*
 * Lays out RibbonChunk children in one horizontal row and fits them into the available width by
 * collapsing the least important chunks to their chevron size. LayoutCore totals the desired
 * widths of the visible chunks plus spacing and resets every chunk to Normal. It then walks the
 * chunks in ascending Importance, switching each to Chevron, until the total fits. GetDesiredSize
 * then reports ChevronSize for collapsed chunks, so base.LayoutCore places them at their reduced
 * width. CanParentItem admits only RibbonChunk items, and LayoutDirection always reads Horizontal.
 */
#region Using Directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Rendering;

#endregion

namespace Zaldaren.Ribbon.Items.Specialized
{
	[Designer(typeof(Design.RibbonChunkStripDesigner))]
	internal class RibbonChunkStrip
		: ScrollableStripLayout
	{
		#region Fields

		private bool autoCollapse = true;

		#endregion

		#region Constructor

		internal RibbonChunkStrip()
		{
			Stretch = true;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// The result is the distance from the strip's leading edge to the farthest edge of any
		/// visible item, plus leading padding. Right-to-left layouts measure from the right edge.
		/// </summary>
		internal override int GetDesiredExtent()
		{
			// We need to work out how wide we would need to be.
			int extent = 0;
			if (LayoutDirection == LayoutDirection.Horizontal)
			{
				foreach (var item in Items)
					if (item.Visible)
						extent = RightToLeft ? Math.Max(extent, Bounds.Right - item.Bounds.Left) : Math.Max(extent, item.Bounds.Right - Bounds.Left);

				extent += Padding.Left;
			}
			else
			{
				foreach (var item in Items)
					if (item.Visible)
						extent = Math.Max(extent, item.Bounds.Bottom - Bounds.Top);
				extent += Padding.Top;
			}

			return extent;
		}

		#endregion

		#region Accessibility

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new RibbonChunkStripAccessibleObject(this);
		}

		internal class RibbonChunkStripAccessibleObject
			: ParentWidgetAccessibleObject
		{
			private RibbonChunkStrip strip;

			public RibbonChunkStripAccessibleObject(RibbonChunkStrip strip)
				: base(strip)
			{
				this.strip = strip;
			}

			protected override AccessibleRole DefaultRole
			{
				get { return AccessibleRole.Pane; }
			}

			protected override string DefaultName
			{
				get { return "Lower Ribbon"; }
			}
		}

		#endregion

		#region Layout

		protected override Size MeasureCore(RenderingContext context)
		{
			return Size.Empty;
		}

		protected override void LayoutCore()
		{
			if (autoCollapse && !DesignMode)
			{
				// Compute the max width available:
				int availableWidth = BoundsWithoutPadding.Width;

				// Work out our height, sort the items and work our key width
				int extent = 0;
				// Copying into a RibbonChunk array depends on CanParentItem accepting only
				// RibbonChunk children.
				var chunks = new RibbonChunk[Items.Count];
				Items.CopyTo(chunks, 0);
				int[] priorities = new int[chunks.Length];
				for (int index = 0; index < chunks.Length; index++)
				{
					priorities[index] = chunks[index].Importance;
					if (chunks[index].Visible) extent += chunks[index].DesiredSize.Width + ItemSpacing;
				}
				// Sorts the chunks by their Importance keys in ascending order, so the lowest
				// values collapse first. Array.Sort is not stable, so chunks with equal Importance
				// may come out in any order.
				Array.Sort(priorities, chunks);
				// Removes the spacing added after the last chunk. Visible widths of 100, 80 and 60
				// with spacing 4 give 252, then 248.
				if (extent != 0) extent -= ItemSpacing;

				// Reset all widths
				foreach (RibbonChunk chunk in chunks)
					chunk.SetDisplayMode(RibbonChunkDisplayMode.Normal);

				// Work through collapsing:
				for (int index = 0; extent > availableWidth && index < chunks.Length; index++)
				{
					if (chunks[index].Visible)
					{
						// A chunk collapses only if its chevron is narrower, and the width saved
						// is taken off the total. With 200 pixels available and a total of 248,
						// collapsing a 100-pixel chunk with a 40-pixel chevron saves 60 and leaves
						// 188, so the loop stops.
						if (chunks[index].ChevronSize.Width < chunks[index].DesiredSize.Width)
						{
							chunks[index].SetDisplayMode(RibbonChunkDisplayMode.Chevron);
							extent -= chunks[index].DesiredSize.Width - chunks[index].ChevronSize.Width;
						}
					}
				}
			}

			// Do the standard bit now
			base.LayoutCore();
		}

		#endregion

		#region Get Size

		protected override Size GetDesiredSize(WidgetBase item)
		{
			var chunk = (RibbonChunk)item;

			// Reports collapsed chunks at chevron size, so the base layout positions them at that
			// width.
			if (chunk.DisplayMode == RibbonChunkDisplayMode.Chevron)
				return chunk.ChevronSize;

			return base.GetDesiredSize(item);
		}

		protected override WidgetEdges DefaultPadding
		{
			get { return new WidgetEdges(2, 2, 2, 2); }
		}

		[Browsable(false)]
		public override LayoutDirection LayoutDirection
		{
			// The strip is always horizontal; assignments are ignored.
			get { return Ribbon.LayoutDirection.Horizontal; }
			set { }
		}

		#endregion

		#region Arrangement

		protected internal sealed override bool CanParentItem(WidgetBase item)
		{
			// Keeps the children limited to RibbonChunk, which the casts in LayoutCore and
			// GetDesiredSize rely on.
			return (item is RibbonChunk) && base.CanParentItem(item);
		}

		public override Type[] SuggestedChildTypes
		{
			get { return new[] { typeof(RibbonChunk) }; }
		}

		#endregion
	}
}
