/*
 * Builds a catalogue of command-bound controls from the main form's ribbon and from both status
 * bar strips, and answers a tool call with a JSON object that maps each command's type name to its
 * tooltip. Highlightables walks the live UI again on every read, so the list follows the current
 * ribbon. Execute groups entries by name and keeps only the first, so a command that appears in
 * several places is listed once, with ribbon entries coming before status bar ones.
 */
using RibbonTab = Zaldaren.Ribbon.Controls.RibbonTab;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json.Nodes;

using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.AI.Chat.Tools;

[Description("Gets the UI that can be highlighted by the ShowMeTool and descriptions of each.")]
internal class GetHighlightablesTool : SyncToolBase<EmptyToolArgs>,
                                       IToolBeginsOnMainThread
{
    /// <summary>
    /// This is recomputed on each access rather than cached, so every read walks the ribbon and
    /// status bar again.
    /// </summary>
    public static IReadOnlyList<Highlightable> Highlightables => GetHighlightables();

    public override ResponseType ResponseType => ResponseType.Conversation;

    protected override IToolResult Execute(string toolCallId, EmptyToolArgs args, IUndoGroup undoGroup)
    {
        JsonObject obj = [];
        // Grouping keeps the keys unique for obj.Add, which would throw if the same name were
        // added twice. For example, a command type placed on two tabs gives one key, taking the
        // tooltip of the entry found first.
        foreach (IGrouping<string, Highlightable> group in Highlightables.GroupBy(h => h.Name))
        {
            string name = group.Key;
            Highlightable first = group.First();
            string tooltip = first.Command.Tooltip;
            obj.Add(name, tooltip);
        }

        return ToolResult.Success(obj);
    }

    private static List<Highlightable> GetHighlightables()
    {
        List<Highlightable> results = [];

        // Ribbon
        foreach (RibbonTab tab in MainFormBase.Current.Ribbon.Tabs)
        {
            foreach (RibbonChunk chunk in tab.Chunks.OfType<RibbonChunk>())
            {
                foreach (WidgetBase w in chunk.Items.OfType<WidgetBase>())
                {
                    if (w is ICommandControl cc && cc.Command != null)
                    {
                        // Entries are keyed by the command's runtime type name, so two widgets
                        // that hold the same command type share one name.
                        results.Add(new Highlightable(cc.Command.GetType().Name, tab, cc.Command, w));
                    }
                    else if(w is RibbonStripLayout strip)
                    {
                        foreach (WidgetBase sw in strip.Items.OfType<WidgetBase>())
                        {
                            if (sw is ICommandControl scc && scc.Command != null)
                            {
                                results.Add(new Highlightable(scc.Command.GetType().Name, tab, scc.Command, sw));
                            }
                        }
                    }
                }
            }
        }

        // Status bar
        foreach (WidgetBase w in MainFormBase.Current.StatusBar.MainStrip.Items.OfType<WidgetBase>())
        {
            if (w is ICommandControl cc && cc.Command != null)
            {
                // Status bar entries have no tab, so null is passed with the null-forgiving
                // operator, and any reader of Tab must allow for null.
                results.Add(new Highlightable(cc.Command.GetType().Name, null!, cc.Command, w));
            }
        }

        foreach (WidgetBase w in MainFormBase.Current.StatusBar.ExtendedStrip.Items.OfType<WidgetBase>())
        {
            if (w is ICommandControl cc && cc.Command != null)
            {
                results.Add(new Highlightable(cc.Command.GetType().Name, null!, cc.Command, w));
            }
        }

        return results;
    }
}
