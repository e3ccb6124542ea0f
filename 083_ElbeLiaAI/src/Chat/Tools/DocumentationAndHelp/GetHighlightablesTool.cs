/*
 * Builds a static cache of highlightable ribbon and status-bar commands. The cache serves both as
 * a JSON catalog for the chat tool and as the lookup pool for the path or name given to
 * ShowMeTool. It fills lazily by walking every ribbon tab's chunks and both status-bar strips, and
 * an ordinal location-path index is rebuilt alongside it. Tests can inject a list that turns off
 * live collection. Execute runs on the main thread, and filtering, ordering and descriptions are
 * delegated to HighlightableResolver.
 */
using Popup = Zaldaren.Ribbon.Items.Menuing.Popup;
using RibbonForm = Zaldaren.Windows.Forms.Ribbon.RibbonForm;
using RibbonTab = Zaldaren.Ribbon.Controls.RibbonTab;
using System.Linq;
using System;
using System.Collections;
using System.ComponentModel;
using System.Text.Json.Nodes;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Microsoft.VisualStudio.Threading;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp;

[Description("Gets the UI that can be highlighted by the ShowMeTool and descriptions of each.")]
internal class GetHighlightablesTool : SyncToolBase<EmptyToolArgs>
{
    /// <summary>
    /// Used by Execute to run its body on the main thread and wait for the result synchronously.
    /// </summary>
    private readonly JoinableTaskFactory joinableTaskFactory;

    public GetHighlightablesTool(JoinableTaskFactory joinableTaskFactory)
    {
        this.joinableTaskFactory = joinableTaskFactory;
    }

    /// <summary>
    /// Currently visible, highlightable ribbon widgets.
    /// </summary>
    internal static IReadOnlyList<Highlightable> HighlightableCandidates
    {
        get
        {
            // Re-evaluated on every read, so visibility reflects the moment of access; duplicates
            // by location path are then dropped.
            return HighlightableResolver.DistinctByLocationPath(
                GetStructuralCache().Where(HighlightableResolver.IsCurrentlyVisible));
        }
    }

    /// <summary>
    /// Every collected ribbon command, used to resolve the paths and display names passed to ShowMeTool.
    /// </summary>
    internal static IReadOnlyList<Highlightable> ShowMeResolutionPool =>
        HighlightableResolver.DistinctByLocationPath(GetStructuralCache());

    /// <summary>
    /// Commands exposed to GetHighlightablesTool catalog output (visible, on the selected tab, or on a contextual format tab).
    /// </summary>
    internal static IReadOnlyList<Highlightable> GetCatalogPool(RibbonTab? selectedTab) =>
        HighlightableResolver.DistinctByLocationPath(
            GetStructuralCache().Where(highlightable =>
                highlightable.Command.Visible
                || selectedTab != null && HighlightableResolver.MatchesSelectedTab(highlightable.Tab, selectedTab)
                || HighlightableResolver.IsContextualFormatTab(highlightable.Tab)));

    public override ResponseType ResponseType => ResponseType.Conversation;

    /// <summary>
    /// Read only by GetSelectedTab, so it affects ShowMe resolution but not the tab Execute reads.
    /// </summary>
    internal static RibbonTab? SelectedTabOverrideForTests { get; set; }

    /// <summary>
    /// A non-null but empty list still counts as unpopulated.
    /// </summary>
    internal static bool HasPopulatedStructuralCacheForTests =>
        structuralCache is { Count: > 0 };

    protected override IToolResult Execute(string toolCallId, EmptyToolArgs args, IUndoGroup undoGroup)
    {
        // Run blocks the caller until the async body completes, so the UI walk and ribbon reads
        // finish before a result is returned.
        return this.joinableTaskFactory.Run<IToolResult>(async () =>
        {
            await this.joinableTaskFactory.SwitchToMainThreadAsync();

            EnsureStructuralCachePopulated();

            // With no main form or ribbon the tab is null, so the catalog holds only visible or
            // contextual format-tab commands and no _selectedTab key.
            RibbonTab? selectedTab = ((RibbonForm?)MainFormBase.Current)?.Ribbon?.SelectedTab;
            return ToolResult.Success(BuildHighlightablesJson(GetCatalogPool(selectedTab), selectedTab));
        });
    }

    internal static JsonObject BuildHighlightablesJson(
        IReadOnlyList<Highlightable> highlightables,
        RibbonTab? selectedTab = null)
    {
        // Groups by display name so each description can see every command sharing that name; the
        // same command class on two tabs gives one two-item group.
        var identifiersByName = highlightables
            .GroupBy(highlightable => highlightable.Name)
            .ToDictionary(
                group => group.Key,
                group => (IReadOnlyList<Highlightable>) group.ToList());
        // This ordering fixes the key order of the emitted JSON object.
        IReadOnlyList<Highlightable> orderedHighlightables =
            HighlightableResolver.OrderCandidates(highlightables, selectedTab);

        JsonObject json = [];
        // Added before any command entry, so it comes first in the output.
        if (selectedTab != null)
            json.Add("_selectedTab", HighlightableResolver.GetTabPathSegment(selectedTab));

        foreach (Highlightable highlightable in orderedHighlightables)
        {
            // If the ordered list holds an item whose name was not grouped, it is described with
            // itself as its only match.
            identifiersByName.TryGetValue(highlightable.Name, out IReadOnlyList<Highlightable>? nameMatches);
            // JsonObject.Add throws on a repeated key, so inputs must be unique by LocationPath,
            // which the pool methods ensure.
            json.Add(
                highlightable.LocationPath,
                HighlightableResolver.BuildToolDescription(
                    highlightable,
                    nameMatches ?? [highlightable],
                    HighlightableResolver.IsCatalogCurrentTab(highlightable, selectedTab)));
        }

        return json;
    }

    /// <summary>
    /// Produces the ordered list of widgets to try. It starts from the matches, orders them against
    /// the resolved selected tab, then appends format-tab Home fallbacks.
    /// </summary>
    internal static IReadOnlyList<Highlightable> ResolveForShowMe(string pathOrName)
    {
        EnsureStructuralCachePopulated();
        IReadOnlyList<Highlightable> pool = ShowMeResolutionPool;
        // The raw tab may come from the test override; the resolver may replace it using the pool.
        RibbonTab? selectedTab = HighlightableResolver.ResolveSelectedTab(GetSelectedTab(), pool);
        IReadOnlyList<Highlightable> resolved =
            HighlightableResolver.GetHighlightAttemptOrder(
                FindVisibleHighlightables(pathOrName),
                selectedTab,
                pool,
                pathOrName);
        return HighlightableResolver.AppendFormatTabHomeFallbacks(resolved, pathOrName, selectedTab, pool);
    }

    internal static IReadOnlyList<Highlightable> FindVisibleHighlightables(string pathOrName)
    {
        IReadOnlyList<Highlightable> pool = ShowMeResolutionPool;
        RibbonTab? selectedTab = HighlightableResolver.ResolveSelectedTab(GetSelectedTab(), pool);
        // Candidates come from the full resolution pool, not from HighlightableCandidates.
        IReadOnlyList<Highlightable> candidates = HighlightableResolver.FindCandidates(pool, pathOrName, selectedTab);

        return ApplySelectedTabPreference(candidates, selectedTab, pool, pathOrName);
    }

    private static IReadOnlyList<Highlightable> ApplySelectedTabPreference(
        IReadOnlyList<Highlightable> candidates,
        RibbonTab? selectedTab,
        IReadOnlyList<Highlightable> pool,
        string pathOrName)
    {
        // An explicit location path is returned as matched; the selected-tab alternate swap
        // applies only to other input.
        if (HighlightableResolver.IsExplicitLocationPath(pathOrName))
            return candidates;

        return HighlightableResolver.PreferSelectedTabAlternate(candidates, selectedTab, pool);
    }

    /// <summary>
    /// Exact, case-sensitive lookup; blank input or an unknown path returns null.
    /// </summary>
    internal static Highlightable? TryGetLiveHighlightable(string locationPath)
    {
        if (string.IsNullOrWhiteSpace(locationPath))
            return null;

        EnsureStructuralCachePopulated();

        return locationPathIndex != null && locationPathIndex.TryGetValue(locationPath, out Highlightable? live)
            ? live
            : null;
    }

    /// <summary>
    /// Null clears the cache and index and re-enables live collection. A non-null list, even an
    /// empty one, is installed and blocks collection until cleared.
    /// </summary>
    internal static void SetStructuralCacheForTests(IReadOnlyList<Highlightable>? highlightables)
    {
        if (highlightables == null)
        {
            structuralCache = null;
            locationPathIndex = null;
            useInjectedStructuralCacheForTests = false;
            return;
        }

        // Copied, so later changes to the caller's list do not reach the cache.
        structuralCache = highlightables.ToList();
        locationPathIndex = BuildLocationPathIndex(structuralCache);
        useInjectedStructuralCacheForTests = true;
    }

    internal static void RefreshStructuralCache()
    {
        if (useInjectedStructuralCacheForTests)
            return;

        List<Highlightable> collected = CollectAllHighlightables();
        // An empty walk (no main form, ribbon or status bar) keeps the previous cache instead of
        // wiping it.
        if (collected.Count == 0)
            return;

        SetStructuralCache(collected);
    }

    internal static void EnsureStructuralCachePopulated()
    {
        if (useInjectedStructuralCacheForTests)
            return;

        // Once filled, the cache is reused, so later ribbon changes appear only after an explicit
        // RefreshStructuralCache.
        if (structuralCache is { Count: > 0 })
            return;

        RefreshStructuralCache();
    }

    private static RibbonTab? GetSelectedTab()
    {
        return SelectedTabOverrideForTests ?? ((RibbonForm?)MainFormBase.Current)?.Ribbon?.SelectedTab;
    }

    /// <summary>
    /// Replaced together with locationPathIndex in every setter so the two stay consistent.
    /// </summary>
    private static List<Highlightable>? structuralCache;
    private static Dictionary<string, Highlightable>? locationPathIndex;
    private static bool useInjectedStructuralCacheForTests;

    private static List<Highlightable> GetStructuralCache()
    {
        EnsureStructuralCachePopulated();
        // Never returns null, even when collection found nothing.
        return structuralCache ?? [];
    }

    private static void SetStructuralCache(List<Highlightable> collected)
    {
        structuralCache = collected;
        locationPathIndex = BuildLocationPathIndex(collected);
    }

    private static Dictionary<string, Highlightable> BuildLocationPathIndex(
        IEnumerable<Highlightable> highlightables)
    {
        // Duplicate paths keep only the first entry in collection order.
        return highlightables
            .GroupBy(highlightable => highlightable.LocationPath, StringComparer.Ordinal)
            .ToDictionary(
                group => group.Key,
                group => group.First(),
                StringComparer.Ordinal);
    }

    private static List<Highlightable> CollectAllHighlightables()
    {
        List<Highlightable> list = [];
        MainFormBase? mainForm = MainFormBase.Current;
        // Both ribbon and status bar are required; if either is missing nothing is collected.
        if (((RibbonForm?)mainForm)?.Ribbon == null || mainForm!.StatusBar == null)
            return list;

        foreach (RibbonTab tab in ((RibbonForm)mainForm).Ribbon.Tabs)
        {
            // Only RibbonChunk entries are walked; each chunk is both the root parent and the
            // chunk context for its descendants.
            foreach (RibbonChunk chunk in tab.Chunks.OfType<RibbonChunk>())
                CollectHighlightables(list, chunk, tab, chunk);
        }

        // Status-bar items carry no tab or chunk, so their paths are built with null context.
        CollectHighlightables(list, mainForm.StatusBar.MainStrip, null, null);
        CollectHighlightables(list, mainForm.StatusBar.ExtendedStrip, null, null);
        return list;
    }

    private static void CollectHighlightables(
        IList<Highlightable> list,
        ParentWidgetBase parent,
        RibbonTab? tab,
        RibbonChunk? chunk)
    {
        foreach (WidgetBase childWidget in (CollectionBase) parent.Items)
        {
            // The name is the command's runtime type name, so widgets bound to the same command
            // type share a name.
            if (childWidget is ICommandControl { Command: not null } control && IsHighlightableRibbonWidget(childWidget))
            {
                var name = control.Command.GetType().Name;
                list.Add(
                    new Highlightable(
                        name,
                        HighlightableResolver.BuildLocationPath(tab, chunk, name),
                        tab,
                        chunk,
                        control.Command,
                        childWidget));
            }

            // Containers are searched even when recorded themselves, but Popup and Menu contents
            // are never walked.
            if (childWidget is ParentWidgetBase parentWidget && parentWidget is not Popup and not Menu)
                CollectHighlightables(list, parentWidget, tab, chunk);
        }
    }

    /// <summary>
    /// Ribbon command that can be spotlighted by ShowMeTool (not a flyout menu item or chrome control).
    /// </summary>
    internal static bool IsHighlightableRibbonWidget(WidgetBase widget)
    {
        if (widget is MenuItem)
            return false;

        if (widget is Zaldaren.Ribbon.Items.Separator)
            return false;

        // Floating hosts and widgets without a host are both rejected.
        if (widget.HostControl is FloatingHostControl)
            return false;

        if (widget.HostControl == null)
            return false;

        // Walks the full ancestor chain because a Popup may sit several levels up, and widgets can
        // be passed in from outside the collection walk.
        for (ParentWidgetBase? parent = widget.ParentItem; parent != null; parent = parent.ParentItem)
        {
            if (parent is Popup)
                return false;
        }

        return true;
    }
}
