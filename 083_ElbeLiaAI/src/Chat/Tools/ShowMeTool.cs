/*
 * Points the user at a named ribbon command by moving an on-screen highlight over it. Execute
 * looks up the first visible command with a matching name. If its tab is not showing, Execute
 * first highlights the tab header, and the callback passed to MoveHighlight then selects the tab
 * and highlights the command. A global mouse hook installed in the constructor clears the
 * highlight on any left button press, and Dispose unhooks it.
 */
using RibbonTab = Zaldaren.Ribbon.Controls.RibbonTab;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Controls;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.UI.View;
using Zaldaren.Undo;
using Zaldaren.Win32;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using SeeTabArgs = ElbeLia.AI.Chat.Tools.Args.ShowMeArgs;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System;

namespace ElbeLia.AI.Chat.Tools;

[Description("Highlights some UI in the ribbon to show the user where something is.")]
internal class ShowMeTool : SyncToolBase<SeeTabArgs>, IToolBeginsOnMainThread, IDisposable
{
    private MouseHook? mouseHook;

    public override ResponseType ResponseType => ResponseType.Launch;

    public ShowMeTool()
    {
        mouseHook = new MouseHook();
        mouseHook.MouseHookEvent += OnMouseHook;
        mouseHook.Install();
    }

    protected override IToolResult Execute(string toolCallId, SeeTabArgs args, IUndoGroup undoGroup)
    {
        Highlightable? highlightable = GetHighlightablesTool.Highlightables
            .FirstOrDefault(h => h.Name == args.Name && h.Command.Visible);

        if (highlightable is null)
        {
            return ToolResult.Failure("Highlight could not be found.");
        }

        // A tab that is not showing and whose header widget is also hidden is reported as an
        // inactive editing context instead of being selected.
        if (highlightable.Tab is RibbonTab tab && !tab.Visible)
        {
            var widget = highlightable.Tab.GetTabWidget();
            if (widget is null)
            {
                return ToolResult.Failure("Tab could not be found.");
            }

            if (widget.Visible == false)
            {
                return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "Tab is hidden. The required editing context ({0}) might not be active.", highlightable.Tab.EditingContextReference));
            }

            // Move highlight
            Rectangle bounds = widget.Bounds;
            // Inflate grows each side by 10 pixels, so a 60x20 header becomes 80x40 and starts 10
            // pixels up and to the left. MoveHighlight takes the height before the width.
            bounds.Inflate(10, 10);

            HighlightRegion.MoveHighlight(bounds.X, bounds.Y, bounds.Height, bounds.Width, 1.0, () =>
            {
                // Select tab
                MainFormBase.Current.Invoke(() => highlightable.Tab.Ribbon.SelectedTab = highlightable.Tab);

                // Highlight command
                HighlightCommand(highlightable);
            });
        }
        else
        {
            // Move highlight
            HighlightCommand(highlightable);
        }

        return ToolResult.Success("Highlight set successfully.");
    }

    private static void HighlightCommand(Highlightable highlightable)
    {
        Rectangle rect = highlightable.Widget.Bounds;

        // Inside an expanded chunk, the whole chunk's bounds are highlighted instead of the single
        // widget.
        if (highlightable.Widget.ParentItem is RibbonChunk ribbonChunk && ribbonChunk.DisplayMode == RibbonChunkDisplayMode.Expanded)
        {
            rect = ribbonChunk.Bounds;
        }

        int dx = 0;
        int dy = 0;

        // Sums the host offsets up to the main form to turn widget-relative bounds into main-form
        // coordinates; e.g. widget X 5 in a host at X 100 inside a panel at X 0 gives X 105.
        for (var host = highlightable.Widget.HostControl; host != null && host != MainFormBase.Current; host = host.Parent)
        {
            dx += host.Location.X;
            dy += host.Location.Y;
        }

        rect.Inflate(10, 10);

        HighlightRegion.MoveHighlight(rect.X + dx, rect.Y + dy, rect.Height, rect.Width, 1.0, null);
    }

    private static void OnMouseHook(object? sender, MouseHookEventArgs e)
    {
        if (e.m == WindowMessage.LeftButtonDown)
        {
            HighlightRegion.RemoveHighlight();
        }
    }

    public void Dispose()
    {
        // Reverses the constructor's steps: detach the handler, uninstall the hook, then dispose
        // it.
        mouseHook!.MouseHookEvent -= OnMouseHook;
        mouseHook!.Uninstall();
        mouseHook!.Dispose();
        mouseHook = null;
    }
}
