using System;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Items.Specialized
{
	/// <summary>
	/// The tab of the tab strip that stands for one <see cref="RibbonTab"/>. Tabs sort as the
	/// ribbon holds their tabs, the tabs of editing contexts after the others, grouped by context.
	/// </summary>
	[ToolboxItem(false)]
	internal class RibbonTabStripTab : Button, IComparable
	{
		/// <summary>
		/// While set, every tab counts as a tab stop, so that keyboard stepping reaches tabs whose
		/// chunks are not shown.
		/// </summary>
		internal static bool alwaysReturnTabStop;

		// Width and padding the tab strip gives the tab when it lays the tabs out.
		internal float finalSize;
		internal int finalPadding;

		private readonly RibbonTab ribbonTab;
		private bool temporarilyShown;

		public RibbonTabStripTab(RibbonTab ribbonTab)
		{
			this.ribbonTab = ribbonTab;
			Padding = new WidgetEdges(0, 2, 0, 2);
			Margin = new WidgetEdges(1, 0, 1, 0);
		}

		/// <summary>The tab this strip tab stands for.</summary>
		public RibbonTab RibbonTab
		{
			get { return ribbonTab; }
		}

		/// <summary>Whether the tab's chunks are shown in a popup (minimized ribbon).</summary>
		public bool TemporarilyShown
		{
			get { return temporarilyShown; }
			set
			{
				temporarilyShown = value;
				InvalidateDrawing();
			}
		}

		public override string Text
		{
			get { return ribbonTab.Text; }
			set { ribbonTab.Text = value; }
		}

		public override bool TabStop
		{
			get { return alwaysReturnTabStop || base.TabStop; }
			set { base.TabStop = value; }
		}

		private RibbonTabStrip Strip
		{
			get { return ParentItem as RibbonTabStrip; }
		}

		private bool Selected
		{
			get { return Strip != null && Strip.SelectedTab == this; }
		}

		protected override bool OnActivate(ActivateEventArgs e)
		{
			RibbonTabStrip strip = Strip;
			if (strip != null)
				strip.ActivateTab(this, e.Keyboard);
			return true;
		}

		protected internal override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left && Enabled)
				PerformActivate(false);
		}

		protected internal override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
		}

		protected override Size MeasureCore(RenderingContext context)
		{
			Size text = MeasureText(context.Graphics, Text, Font, context.StandardCenteredText);
			return text;
		}

		protected override void DrawBackground(RenderingContext context)
		{
			Color contextual = ribbonTab.ResolvedEditingContext != null ? ribbonTab.ResolvedEditingContext.Color : Color.Transparent;
			if (Selected || temporarilyShown)
			{
				context.Renderer.DrawRibbonTabBackground(context.Graphics, Bounds, 0, 0, contextual);
			}
			else if (Hot)
			{
				context.Renderer.ColorTable.DrawNormalTabHighlight(context, Bounds, 1.0);
			}
		}

		protected override void DrawForeground(RenderingContext context)
		{
			DrawState state = Enabled ? DrawState.Normal : DrawState.Disabled;
			DrawText(context, BoundsWithoutPadding, Text, Font, context.StandardCenteredText,
				Selected ? context.Renderer.ColorTable.RibbonTabStripSelectedTabText : context.Renderer.ColorTable.RibbonTabStripNormalTabText);
		}

		public int CompareTo(object obj)
		{
			RibbonTabStripTab other = (RibbonTabStripTab)obj;
			EditingContext mine = ribbonTab.ResolvedEditingContext;
			EditingContext theirs = other.ribbonTab.ResolvedEditingContext;
			if ((mine == null) != (theirs == null))
				return mine == null ? -1 : 1;

			Controls.Ribbon ribbon = ribbonTab.Ribbon;
			if (mine != null && mine != theirs && ribbon != null)
			{
				int c = ribbon.EditingContexts.IndexOf(mine).CompareTo(ribbon.EditingContexts.IndexOf(theirs));
				if (c != 0)
					return c;
			}

			if (ribbon == null)
				return 0;
			return ribbon.Controls.GetChildIndex(ribbonTab, false).CompareTo(ribbon.Controls.GetChildIndex(other.ribbonTab, false));
		}
	}
}
