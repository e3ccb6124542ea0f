/*
 * Lays out the ribbon's tab headers in one row, shrinks them step by step when they don't fit, and
 * tracks the selected tab. LayoutCore first sizes each visible tab at its desired width plus 12
 * pixels of padding per side, or 18 for contextual tabs. If the row is still too wide, it reduces
 * normal padding toward 2, then contextual padding toward 2, and then repeatedly trims the widest
 * tabs, giving each trimmed tab a tooltip with its text. After placing the tabs it records the
 * span of the contextual tabs and passes each tab's position to its RibbonTab. DrawForeground
 * fades in dividers as padding shrinks. With no tab selected, ActivateTab shows the tab's chunks
 * in a shared floating popup instead of selecting it.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;

#endregion

namespace Zaldaren.Ribbon.Items.Specialized
{
	internal class RibbonTabStrip
		: ScrollableStripLayout
	{
		#region Events

		public event EventHandler SelectedTabChanged;

		#endregion

		#region Static Fields

		/// <summary>
		/// Static, so at most one floating ribbon exists across all tab strips; ShowTabDropdown
		/// returns early while it is set.
		/// </summary>
		internal static RibbonPopup floatingRibbon;

		#endregion

		#region Fields

		private RibbonTabStripTab selectedTab;
		private Rectangle contextualTabBounds;
		/// <summary>
		/// Ranges from 0 to 1 and is set by LayoutCore from the squeezed padding; DrawForeground
		/// draws dividers only when it is above 0.
		/// </summary>
		private float dividerOpacity;

		#endregion

		#region Constructor

		public RibbonTabStrip()
		{
			Stretch = true;
		}

		#endregion

		#region Overrides

		internal override int GetDesiredExtent()
		{
			// We need to work out how wide we would need to be.
			var extent = 0;
			foreach (var item in Items)
				if (item.Visible)
					extent = RightToLeft ? Math.Max(extent, Bounds.Right - item.Bounds.Left) : Math.Max(extent, item.Bounds.Right - Bounds.Left);

			extent += Padding.Left;
			return extent;
		}

		#endregion
		#region Accessibility

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new RibbonTabStripAccessibleObject(this);
		}

		internal class RibbonTabStripAccessibleObject
			: ParentWidgetAccessibleObject
		{
			private RibbonTabStrip tabstrip;

			public RibbonTabStripAccessibleObject(RibbonTabStrip tabstrip)
				: base(tabstrip)
			{
				this.tabstrip = tabstrip;
			}

			protected override AccessibleRole DefaultRole
			{
				get { return AccessibleRole.PageTabList; }
			}

			protected override string DefaultName
			{
				get { return "Ribbon Tabs"; }
			}
		}

		#endregion
		internal void ActivateTab(RibbonTabStripTab tab, bool keyboard)
		{
			if (SelectedTab == null)
				ShowTabDropdown(tab, keyboard);
			else
				SelectedTab = tab;
		}

		private void ShowTabDropdown(RibbonTabStripTab tabStripTab, bool keyboard)
		{
			RibbonTab retVal = tabStripTab.RibbonTab;
			// The tab's current chunk strip is kept here because the popup borrows it and the
			// finally block must give it back.
			var chunkStrip = (RibbonChunkStrip)retVal.RootWidget;

			// A floating ribbon is already being shown.
			if (floatingRibbon != null) return;

			// We must have been in a state where we can show a floating ribbon...
			var ribbon = (Controls.Ribbon) retVal.Parent;
			// The popup spans the parent item's width, inset by one pixel on each side, starts at
			// the strip's bottom and is ChunkAreaSize tall. The next line converts its position to
			// screen coordinates.
			var bounds = new Rectangle(ParentItem.Bounds.Left + 1, Bounds.Bottom, ParentItem.Bounds.Width - 2, ribbon.ChunkAreaSize);
			bounds = new Rectangle(HostControl.PointToScreen(bounds.Location), bounds.Size);

			// Host it in a popup ribbon, and parent the whole thing as necessary
			var oldActivationMethod = MenuLoopController.ActivationMethod;
			// Delayed activation lasts only while the popup is shown; the finally block restores
			// the previous method.
			MenuLoopController.ActivationMethod = MenuActivationMethod.Delayed;
			try
			{
				// The tab holds a fresh empty strip while its own strip is a child of the popup.
				// The finally block restores the original even if showing the popup throws.
				retVal.RootWidget = new RibbonChunkStrip();
				floatingRibbon = new RibbonPopup(retVal.ResolvedEditingContext != null ? retVal.ResolvedEditingContext.Color : Color.Transparent, bounds);
				floatingRibbon.Padding = new WidgetEdges();
				floatingRibbon.SetPopupHost(this);
				floatingRibbon.Items.Add(chunkStrip);
				tabStripTab.TemporarilyShown = true;
				floatingRibbon.ShowParented(keyboard);

				// We will get here when the menu structure has been closed:
				floatingRibbon.Items.Clear();
				// The popup's items are cleared first, so the borrowed chunk strip is detached
				// before the popup is disposed and the strip is returned to the tab.
				floatingRibbon.Dispose();
				floatingRibbon = null;

				// Make sure we lose expanded state
				tabStripTab.SetHot(false, HotStateChangeType.Unknown);
			}
			finally
			{
				retVal.RootWidget = chunkStrip;
				tabStripTab.TemporarilyShown = false;
				MenuLoopController.ActivationMethod = oldActivationMethod;
			}
		}
		#region Raise Events

		/// <summary>
		/// Raises the <see cref="SelectedTabChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> containing the event data.</param>
		protected virtual void OnSelectedTabChanged(EventArgs e)
		{
			if (SelectedTabChanged != null) SelectedTabChanged(this, e);
		}
		#endregion
		#region Drawing
		protected override void DrawForeground(RenderingContext context)
		{
			base.DrawForeground(context);
			if (dividerOpacity > 0)
			{
				bool firstTab = true;
				using (var dividerBrush = new LinearGradientBrush(
					new Point(Bounds.X, Bounds.Y + 1), new Point(Bounds.X, Bounds.Bottom),
					Color.Transparent, Color.FromArgb((int)(255 * dividerOpacity), context.Renderer.ColorTable.RibbonTabStripSelectedTabEdge)))
				{
					// The gradient starts transparent at the top, reaches 90% of the edge colour
					// at 45% of the height and full colour at the bottom.
					var blend = new Blend(3);
					blend.Positions[0] = 0f; blend.Factors[0] = 0f;
					blend.Positions[1] = 0.45f; blend.Factors[1] = 0.9f;
					blend.Positions[2] = 1f; blend.Factors[2] = 1f;
					dividerBrush.Blend = blend;

					using (var dividerPen = new Pen(dividerBrush))
					{
						foreach (RibbonTabStripTab tab in Items)
						{
							if (tab.Visible)
							{
								// A divider goes before every visible tab except the first, in the
								// gap left by that tab's leading margin, which is its right side
								// in right-to-left layouts.
								if (!firstTab)
								{
									int x = RightToLeft ? tab.Bounds.Right + tab.Margin.Right : tab.Bounds.X - tab.Margin.Left;
									context.Graphics.DrawLine(dividerPen, x, Bounds.Y + 2, x, Bounds.Bottom - 1);
								}
								else firstTab = false;
							}
						}
					}
				}
			}
		}

		protected override Size MeasureCore(RenderingContext context)
		{
			return new Size(10, 10);
		}
		#endregion

		protected override void LayoutCore()
		{
			const float TabNonCTPadding = 12f;
			const float TabCTPadding = 18f;

			float tabPadding = TabNonCTPadding;
			float contextualTabPadding = TabCTPadding;
			dividerOpacity = 0;

			// First, we work out the width of all tabs if we draw them side by side
			float totalWidth = 0, minTotalWidth = 0;
			int normalTabCount = 0, contextualTabCount = 0;
			// Layout all the tabs at their preferred width
			foreach (RibbonTabStripTab tab in this.Items)
			{
				tab.ToolTip = null;
				if (tab.Visible)
				{
					// A tab counts as contextual when its RibbonTab has a resolved editing
					// context.
					float padding = tab.RibbonTab.ResolvedEditingContext == null ? tabPadding : contextualTabPadding;
					// finalSize holds the tab's width without padding; the trimming step below
					// shrinks only this value.
					tab.finalSize = tab.DesiredSize.Width;
					totalWidth += tab.DesiredSize.Width + tab.Margin.Left + tab.Margin.Right;
					minTotalWidth += padding * 2;
					totalWidth += padding * 2;
					if (tab.RibbonTab.ResolvedEditingContext == null) normalTabCount++;
					else contextualTabCount++;
				}
			}

			// Was that to wide? If so, try and cut down the tab padding
			if (totalWidth > Bounds.Width)
			{
				float widthLost = totalWidth - Bounds.Width;
				// Each normal tab can give up (12 − 2) × 2 = 20 pixels. This else branch runs only
				// when there is at least one normal tab, so the divisor is never zero. For
				// example, 5 normal tabs and 90 pixels too many give a padding of 12 − 90/10 = 3
				// and an opacity of 1 − (3 − 2)/4 = 0.75. Opacity stays 0 until padding drops
				// below 6.
				float widthSqueezeable = normalTabCount * (TabNonCTPadding - 2) * 2;
				if (widthSqueezeable < widthLost)
				{
					tabPadding = 2;
					totalWidth -= widthSqueezeable;
					dividerOpacity = 1;
				}
				else
				{
					tabPadding -= widthLost / (normalTabCount * 2);
					totalWidth = Bounds.Width;
					dividerOpacity = 1 - (tabPadding - 2) / 4;
					dividerOpacity = Math.Max(dividerOpacity, 0);
				}
			}

			if (totalWidth > Bounds.Width)
			{
				// That didn't work?
				float widthLost = totalWidth - Bounds.Width;
				// The same step for contextual tabs: each can give up (18 − 2) × 2 = 32 pixels.
				float widthSqueezeable = contextualTabCount * (contextualTabPadding - 2) * 2;
				if (widthSqueezeable < widthLost)
				{
					contextualTabPadding = 2;
					totalWidth -= widthSqueezeable;
				}
				else
				{
					contextualTabPadding -= widthLost / (contextualTabCount * 2);
					totalWidth = Bounds.Width;
				}
			}

			if (totalWidth > Bounds.Width)
			{
				// That still didn't work?
				// Find the largest tab
				var tabsOrderedBySize = new RibbonTabStripTab[normalTabCount + contextualTabCount];
				var measurements = new float[tabsOrderedBySize.Length];
				var index = 0;
				foreach (RibbonTabStripTab tab in this.Items)
				{
					if (tab.Visible)
					{
						tabsOrderedBySize[index] = tab;
						measurements[index++] = tab.finalSize;
					}
				}

				// Sorting ascending and then reversing both arrays puts the widest tab first.
				Array.Sort(measurements, tabsOrderedBySize);
				Array.Reverse(measurements);
				Array.Reverse(tabsOrderedBySize);

				// Resize the largest tab to be the same size at the second largest tab
				// and all of the tabs that are the same size as the second largest tab.
				// Repeat until the total width of the visible tabs fits into available width.
				while (true)
				{
					// Each pass trims the tabs tied for widest down toward the next smaller width.
					// With widths 100, 80, 80 and 60 and 30 pixels too many, the first pass takes
					// 20 from the first tab. The second pass shrinks the three 80-pixel tabs by
					// 10/3 each, and the row fits.
					float largestSize = tabsOrderedBySize[0].finalSize;
					var reduction = largestSize;
					// If every tab has the same width, all of them are trimmed by up to their full
					// width in one pass, and the loop ends because toShrinkCount equals the array
					// length.
					var toShrinkCount = tabsOrderedBySize.Length;
					for (var i = 0; i < tabsOrderedBySize.Length; i++)
					{
						if (tabsOrderedBySize[i].finalSize < largestSize)
						{
							reduction = largestSize - tabsOrderedBySize[i].finalSize;
							toShrinkCount = i;
							break;
						}
					}
					var lostWidth = totalWidth - Bounds.Width;
					var amountToSqueeze = reduction * toShrinkCount;
					// Make sure that we don't squeeze too much...
					amountToSqueeze = Math.Min(amountToSqueeze, lostWidth);
					for (var i = 0; i < toShrinkCount; i++)
					{
						// No tab is trimmed below 25 pixels.
						tabsOrderedBySize[i].finalSize = Math.Max(tabsOrderedBySize[i].finalSize - (amountToSqueeze / toShrinkCount), 25);
						if (tabsOrderedBySize[i].ToolTip == null)
						{
							tabsOrderedBySize[i].ToolTip = new ToolTips.SuperToolTip(tabsOrderedBySize[i].Text);
						}
					}
					totalWidth -= amountToSqueeze;
					// Are we there yet?
					if (totalWidth <= Bounds.Width + 1 || toShrinkCount == tabsOrderedBySize.Length)
						break;
				}
			}

			// Layout the tabs:
			var xPosition = 0f;
			foreach (RibbonTabStripTab tab in Items)
			{
				if (tab.Visible)
				{
					xPosition += tab.Margin.Left;
					float padding = tab.RibbonTab.ResolvedEditingContext == null ? tabPadding : contextualTabPadding;
					// Tab width is finalSize plus the padding on both sides. Positions add up as
					// floats and are rounded per tab by Convert.ToInt32.
					float width = tab.finalSize + padding * 2;
					if (RightToLeft)
						tab.Layout(new Rectangle(Convert.ToInt32(Bounds.Right - xPosition - width), Bounds.Y + tab.Margin.Top,
							Convert.ToInt32(width), Bounds.Height - tab.Margin.Top - tab.Margin.Bottom));
					else
						tab.Layout(new Rectangle(Convert.ToInt32(Bounds.X + xPosition), Bounds.Y + tab.Margin.Top,
							Convert.ToInt32(width), Bounds.Height - tab.Margin.Top - tab.Margin.Bottom));
					// The padding actually used is rounded up and stored on the tab.
					tab.finalPadding = (int)Math.Ceiling(padding);
					xPosition += width;
					xPosition += tab.Margin.Right;
				}
			}

			var earliestContextualTabX = 0;
			var lastContextualTabX = 0;
			foreach (RibbonTabStripTab tab in this.Items)
			{
				if (tab.Visible && !tab.HiddenFromCurrentView && tab.RibbonTab.ResolvedEditingContext != null)
				{
					// The span runs from the left edge of the first visible, not hidden,
					// contextual tab to the right edge of the last; the Y position and height stay
					// 0.
					if (earliestContextualTabX == 0) earliestContextualTabX = tab.Bounds.X;
					lastContextualTabX = tab.Bounds.Right;
				}
			}
			contextualTabBounds = new Rectangle(earliestContextualTabX, 0, lastContextualTabX - earliestContextualTabX, 0);

			// Scrolling may be needed now that the sizes of the children have changed.
			EnableScrollingIfNecessary();
			// Scrolling counts as active when a viewport is set and differs from Bounds; each
			// RibbonTab is then given a width of 0.
			bool scrollingEnabled = ViewportBoundsCore != Rectangle.Empty && ViewportBoundsCore != Bounds;
			// Update the centre point (so we know where the contextual tabs should go)
			foreach (RibbonTabStripTab tab in Items)
			{
				if (tab.Visible)
				{
					tab.RibbonTab.SetTabLayoutInformation(tab.Bounds.X - 5,
						scrollingEnabled ? 0 : tab.Bounds.Width + 3);
				}
			}

		}

		#region Public Properties

		public RibbonTabStripTab SelectedTab
		{
			get { return selectedTab; }
			set
			{
				// Assigning the same tab again neither redraws nor raises SelectedTabChanged.
				if (value == selectedTab) return;
				selectedTab = value;
				InvalidateDrawing();
				OnSelectedTabChanged(EventArgs.Empty);
			}
		}

		protected internal override void OnChildItemsChanged()
		{
			// Sorts before the base handling. If the selected tab was removed, the first visible
			// tab is selected instead.
			Items.Sort();
			base.OnChildItemsChanged();
			if (!Items.Contains(selectedTab)) SelectedTab = FindSuitableTab();
			if (SelectedTab == null) SelectedTab = FindSuitableTab();
		}

		private RibbonTabStripTab FindSuitableTab()
		{
			// Returns the first visible tab, or null if no tab is visible.
			foreach (RibbonTabStripTab tab in Items) if (tab.Visible) return tab;
			return null;
		}

		public Rectangle ContextualTabBounds
		{
			get { return contextualTabBounds; }
		}

		#endregion
	}
}
