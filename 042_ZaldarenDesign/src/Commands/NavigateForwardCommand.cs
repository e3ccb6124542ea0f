/*
 * Forward navigation over the slide-view history linked list. Execute steps forward one entry.
 * CreateContextMenu lists every later entry, nearest first, and tags each item with its node so
 * that a click navigates directly to it. Events are subscribed only when the slide tab
 * improvements feature is available.
 */
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Commands;

[CommandAttribute("NavigateForward")]
public sealed class NavigateForwardCommand : BaseCommand
{
	public NavigateForwardCommand()
	{
		Events = Features.SlideTabImprovements.IsAvailable() ? ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged : ProjectEvent.None;
	}

	public override string Text => string.Empty;

	public override string ToolTipTitle => string.Empty;
	
	protected override void OnExecute(params object[] values)
	{
		ProjectProvider.Current.NavigateForward();
	}

	protected override void OnUpdate()
	{
		// The command is disabled when there is no current project, because the null-coalescing
		// operator falls back to false.
		Enabled = ProjectProvider.Current?.CanNavigateForward ?? false;
		Visible = true;

		// The tab control is repainted after every update; this does nothing when there is no main
		// form or tab control.
		MainForm?.TabControl?.Invalidate();
	}

	
	public System.Windows.Forms.ContextMenuStrip CreateContextMenu()
	{
		System.Windows.Forms.ContextMenuStrip cms = new()
		{
			ShowImageMargin = false
		};

		// Listing starts one node after the current one. For example, with history A, B, C and A
		// current, the menu reads B, then C; it is empty when there is no current node.
		LinkedListNode<ISlideBase>? node = ProjectProvider.Current.SlideViewCurrentNode?.Next;

		while (node is not null)
		{
			System.Windows.Forms.ToolStripMenuItem toolStripMenuItem = new()
			{
				Tag = node,
				Text = node.Value.DisplayName
			};
			toolStripMenuItem.Click += ToolStripMenuItemClick;
			cms.Items.Add(toolStripMenuItem);

			node = node.Next;
		}

		return cms;
	}

	private void ToolStripMenuItemClick(object? sender, EventArgs e)
	{
		if (sender is System.Windows.Forms.ToolStripItem tsi)
		{
			// Tag holds the history node, so the click moves to that exact entry.
			if (tsi.Tag is LinkedListNode<ISlideBase> node)
			{
				ProjectProvider.Current?.NavigateTo(node);
			}
		}
	}
}
