/*
 * Resolves a requested ribbon control against a pool of Highlightable catalog rows and orders the
 * matches so that controls on the user's selected tab come first. The request is either a bare
 * command name or a slash-separated path such as Tab/Chunk/Command. FindCandidates does exact name
 * or path matching and falls back to loose tab and chunk matching. OrderCandidates,
 * PartitionBySelectedTab, GetHighlightAttemptOrder and PreferSelectedTabAlternate then rank or
 * reorder the matches, and FindEquivalentsOnSelectedTab looks for a same-action control on the
 * selected tab. Tab comparisons go through GetTabPathSegment. Separate builders produce English
 * tool and analytics text and localized chat status text.
 */
using System.Linq;
using System;
using System.Globalization;
using System.Text;

using ElbeLia.AI;
using ElbeLia.AI.Properties;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Ribbon;

using RibbonTab = Zaldaren.Ribbon.Controls.RibbonTab;
using RibbonChunk = Zaldaren.Windows.Forms.Ribbon.RibbonChunk;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.DocumentationAndHelp;

/// <summary>
/// Maps catalog entries to <see cref="Highlightable"/> instances and prefers alternates on the selected ribbon tab.
/// </summary>
internal static class HighlightableResolver
{
    /// <summary>
    /// Serves as the tab segment for rows without a tab, both when building paths and when matching
    /// requested paths. TabSegmentMatchesLoosely and MatchesLocationPathTab compare it
    /// case-insensitively and match it only against tabless rows.
    /// </summary>
    internal const string StatusBarSegment = "Status bar";
    internal const string SelectedTabMetadataKey = "_selectedTab";

    /// <summary>
    /// Maps a command name to other names that count as the same action on the selected tab. Lookup
    /// is ordinal and case-sensitive, and FindOnSelectedTabByAlternateNames takes the first
    /// alternate found in array order. The table is not symmetric: for example,
    /// RibbonArrangeDropdown maps back only to RibbonArrange.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, string[]> SelectedTabCommandAlternates =
        new Dictionary<string, string[]>(StringComparer.Ordinal)
        {
            ["RibbonArrange"] = new[]
            {
                "RibbonArrangeDropdown",
                "RibbonArrangeDropdownCommand",
                "RibbonBringForward",
                "RibbonSendBackward"
            },
            ["RibbonArrangeDropdown"] = new[] { "RibbonArrange" },
            ["RibbonArrangeDropdownCommand"] = new[] { "RibbonArrange", "RibbonArrangeDropdown" }
        };

    /// <summary>
    /// Each segment is sanitized so that slashes inside a text become hyphens and cannot add path
    /// levels. A null tab gives "Status bar/&lt;command&gt;", and a null or blank chunk text drops
    /// the middle segment. For example, tab Home, chunk Font and command Bold give
    /// "Home/Font/Bold"; with no chunk the result is "Home/Bold".
    /// </summary>
    public static string BuildLocationPath(RibbonTab? tab, RibbonChunk? chunk, string commandName)
    {
        var commandSegment = SanitizePathSegment(commandName);
        if (tab is null)
        {
            return $"{StatusBarSegment}/{commandSegment}";
        }

        var tabSegment = GetTabPathSegment(tab);
        var chunkSegment = SanitizePathSegment(chunk?.Text);
        return string.IsNullOrEmpty(chunkSegment)
            ? $"{tabSegment}/{commandSegment}"
            : $"{tabSegment}/{chunkSegment}/{commandSegment}";
    }

    /// <summary>
    /// Produces "tooltip — location." and, when other locations exist, appends "Also available: A;
    /// B.". If isCurrentTab is true, the primary location gets a " (current tab)" suffix. The
    /// alternates are only read for their location labels; their tooltips are not used.
    /// </summary>
    public static string BuildToolDescription(
        Highlightable highlightable,
        IEnumerable<Highlightable> alternates,
        bool isCurrentTab = false)
    {
        // GetTooltip already falls back from the tooltip to the command text. When both are blank,
        // the row's Name is used so the description never starts empty.
        var tooltip = GetTooltip(highlightable);
        if (string.IsNullOrWhiteSpace(tooltip))
        {
            tooltip = highlightable.Name;
        }

        var locationSuffix = GetLocationLabel(highlightable);
        if (isCurrentTab)
        {
            locationSuffix += " (current tab)";
        }

        var description = $"{tooltip} — {locationSuffix}.";

        // Alternates at the same LocationPath as the described row are excluded by ordinal
        // comparison. The remaining labels are deduplicated case-insensitively, so two rows in the
        // same tab and group show up as one entry.
        var otherLocations = alternates
            .Where(alternate => !string.Equals(alternate.LocationPath, highlightable.LocationPath, StringComparison.Ordinal))
            .Select(GetLocationLabel)
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToList();

        if (otherLocations.Count > 0)
        {
            description += $" Also available: {string.Join("; ", otherLocations)}.";
        }

        return description;
    }

    /// <summary>
    /// Stable English summary of a completed highlight, used for analytics.
    /// </summary>
    public static string BuildHighlightAnalyticsDescription(
        Highlightable highlightable,
        HighlightScope scope = HighlightScope.Control)
    {
        // Both parts come from type names rather than displayed text, so the summary does not
        // change with the UI language. For example, Name RibbonBoldCommand on a tab whose command
        // type is RibbonTabHomeCommand, in a chunk whose command type is RibbonChunkFontCommand,
        // gives "RibbonBoldCommand: Bold — Home tab, Font group.".
        var tooltip = GetStableTooltip(highlightable);
        var location = GetStableLocationLabel(highlightable);
        // Control scope, and any value not listed here, adds no suffix.
        var scopeSuffix = scope switch
        {
            HighlightScope.SubGroup => " (sub-group)",
            HighlightScope.Chunk => " (chunk)",
            _ => string.Empty
        };

        var summary = $"{tooltip} — {location}{scopeSuffix}.";
        // The raw Name is prefixed only when it is non-blank. A null highlightable therefore
        // yields just " — Status bar." with an empty tooltip.
        return !string.IsNullOrWhiteSpace(highlightable?.Name)
            ? $"{highlightable.Name}: {summary}"
            : summary;
    }

    /// <summary>
    /// Localized user-facing completion message describing the highlighted control and its location.
    /// </summary>
    public static string BuildLocalizedHighlightChatStatusMessage(
        Highlightable highlightable,
        HighlightScope scope = HighlightScope.Control)
    {
        // The displayed tooltip is preferred. When it is blank, the name-derived stable tooltip is
        // used, for example "Crop To Fill" from RibbonCropToFillCommand.
        var tooltip = GetTooltip(highlightable);
        if (string.IsNullOrWhiteSpace(tooltip))
        {
            tooltip = GetStableTooltip(highlightable);
        }

        // Strips the catalog "label|id" form down to its visible label before it is shown to the
        // user.
        tooltip = FormatTooltipForUserDisplay(tooltip);
        var location = GetLocalizedLocationLabel(highlightable);
        // The sub-group and chunk formats receive a third argument, the localized scope word. The
        // control format receives only the tooltip and the location, so each resource string must
        // expect that number of placeholders.
        return scope switch
        {
            HighlightScope.SubGroup => string.Format(
                CultureInfo.CurrentCulture,
                Resources.ShowMeHighlightStatusSubGroupFormat,
                tooltip,
                location,
                Resources.ShowMeHighlightScopeSubGroup),
            HighlightScope.Chunk => string.Format(
                CultureInfo.CurrentCulture,
                Resources.ShowMeHighlightStatusChunkFormat,
                tooltip,
                location,
                Resources.ShowMeHighlightScopeChunk),
            _ => string.Format(
                CultureInfo.CurrentCulture,
                Resources.ShowMeHighlightStatusControlFormat,
                tooltip,
                location)
        };
    }

    /// <summary>
    /// A row counts as visible only if every check passes: its command is visible, its chunk is not
    /// hidden, its widget is not hidden through inheritance, and its tab strip is shown. Command is
    /// dereferenced without a null check, so callers must pass rows that have a command.
    /// </summary>
    public static bool IsCurrentlyVisible(Highlightable highlightable)
    {
        if (!highlightable.Command.Visible)
        {
            return false;
        }

        // The comparison with false means a missing chunk, or a chunk without a command, counts as
        // visible.
        if (highlightable.Chunk?.Command?.Visible == false)
        {
            return false;
        }

        // A null Widget passes this check; only a widget that reports IsInheritedVisible as false
        // rejects the row.
        if (highlightable.Widget is { IsInheritedVisible: false })
        {
            return false;
        }

        return IsTabStripVisible(highlightable);
    }

    /// <summary>
    /// Chunk groups (e.g. format) can remain in the catalog after the owning tab is hidden.
    /// Only treat those rows as current-tab matches while the ribbon tab page is visible.
    /// </summary>
    public static bool IsCatalogCurrentTab(Highlightable highlightable, RibbonTab? selectedTab)
    {
        // Rows without a tab (status bar) skip the tab comparison and depend only on visibility.
        // Tabbed rows must match the selected tab by reference, segment or text.
        if (highlightable.Tab is not null && !MatchesSelectedTab(highlightable.Tab, selectedTab))
        {
            return false;
        }

        return IsCurrentlyVisible(highlightable);
    }

    /// <summary>
    /// True for contextual format tabs (e.g. <c>ShapeFormat</c>, <c>TextBoxFormat</c>).
    /// </summary>
    public static bool IsContextualFormatTab(RibbonTab? tab)
    {
        // Uses the same segment as paths, so the "Format" placeholder, a starred form of it, or
        // any segment ending in "Format" (for example "Shape Format") counts.
        if (tab is null)
        {
            return false;
        }

        var segment = GetTabPathSegment(tab);
        return IsFormatTabPathSegment(segment);
    }

    /// <summary>
    /// For tabs of the Zaldaren.Windows.Forms.Ribbon type that have a command, the segment comes
    /// from the command's type name. For example, RibbonTabShapeFormatCommand gives "Shape Format",
    /// which does not depend on the displayed text. Other tabs use their sanitized Text. A null tab
    /// gives an empty string.
    /// </summary>
    public static string GetTabPathSegment(RibbonTab? tab)
    {
        if (tab is null)
        {
            return string.Empty;
        }

        // The humanizer returns null for type names not shaped like RibbonTab…Command. In that
        // case the code falls through to the tab text rather than to the type name.
        if (tab is Zaldaren.Windows.Forms.Ribbon.RibbonTab storylineTab && storylineTab.Command is not null)
        {
            var commandTypeName = storylineTab.Command.GetType().Name;
            var humanized = HumanizeRibbonTabCommandTypeName(commandTypeName);
            if (!string.IsNullOrEmpty(humanized))
            {
                return SanitizePathSegment(humanized);
            }
        }

        return SanitizePathSegment(tab.Text);
    }

    /// <summary>
    /// Preserves the model's <c>Format/…</c> tab segment. Resolution order stays tab-agnostic: resolve the
    /// command globally first (e.g. <c>ShapeFormat</c>), then optionally <b>append</b> equivalents on the
    /// user's selected tab (e.g. <c>Home</c>) as backups at the end of the attempt order.
    /// Never rewrites <c>Format/X</c> into <c>Home/X</c>.
    /// </summary>
    public static IReadOnlyList<Highlightable> AppendFormatTabHomeFallbacks(
        IReadOnlyList<Highlightable> attemptOrder,
        string? pathOrName,
        RibbonTab? selectedTab,
        IReadOnlyList<Highlightable> pool)
    {
        // The attempt order is returned unchanged unless all of these hold: the request is a slash
        // path, there is at least one attempt, a selected tab is known, and the path's first
        // segment is a format tab. The first attempt must also not already be on the selected tab.
        if (!IsExplicitLocationPath(pathOrName) || attemptOrder.Count == 0 || selectedTab is null)
        {
            return attemptOrder;
        }

        if (!IsFormatTabPathSegment(GetLocationPathTabSegment(pathOrName)))
        {
            return attemptOrder;
        }

        var primary = attemptOrder[0];
        if (MatchesSelectedTab(primary.Tab, selectedTab))
        {
            return attemptOrder;
        }

        // Equivalents come from the whole pool, not just the attempt list, so a selected-tab
        // control the model never named can be added as a late fallback.
        var equivalents = FindEquivalentsOnSelectedTab(primary, selectedTab, pool);
        if (equivalents.Count == 0)
        {
            return attemptOrder;
        }

        var appended = new List<Highlightable>(attemptOrder);
        foreach (var equivalent in equivalents)
        {
            // Existing attempts keep their positions. An equivalent is added only when no entry
            // already has its LocationPath under ordinal comparison.
            if (appended.All(existing => !string.Equals(existing.LocationPath, equivalent.LocationPath, StringComparison.Ordinal)))
            {
                appended.Add(equivalent);
            }
        }

        return appended;
    }

    /// <summary>
    /// The first row for each path wins, and groups come out in the order their path first appears.
    /// Paths differing only in case are kept apart.
    /// </summary>
    public static IReadOnlyList<Highlightable> DistinctByLocationPath(IEnumerable<Highlightable> highlightables)
    {
        return highlightables
            .GroupBy(highlightable => highlightable.LocationPath, StringComparer.Ordinal)
            .Select(group => group.First())
            .ToList();
    }

    /// <summary>
    /// Sorts by rank first (selected tab 0, visible tab 50, Home 100, tab index 200+, unknown 500,
    /// status bar 1000) and then by LocationPath in ordinal order. Because OrderBy is stable, rows
    /// with an equal rank and path keep their input order.
    /// </summary>
    public static IReadOnlyList<Highlightable> OrderCandidates(
        IEnumerable<Highlightable> candidates,
        RibbonTab? selectedTab)
    {
        return candidates
            .OrderBy(highlightable => GetCandidateRank(highlightable, selectedTab))
            .ThenBy(highlightable => highlightable.LocationPath, StringComparer.Ordinal)
            .ToList();
    }

    /// <summary>
    /// A request without a slash matches only on Name, ordinally and case-sensitively, so "bold"
    /// does not find "Bold". A request with a slash tries exact LocationPath matches first; if
    /// there are none, it uses the loose fallback. Blank input returns an empty array.
    /// </summary>
    public static IReadOnlyList<Highlightable> FindCandidates(
        IReadOnlyList<Highlightable> visibleHighlightables,
        string pathOrName,
        RibbonTab? selectedTab)
    {
        if (string.IsNullOrWhiteSpace(pathOrName))
        {
            return Array.Empty<Highlightable>();
        }

        if (!pathOrName.Contains('/'))
        {
            return OrderCandidates(
                visibleHighlightables.Where(highlightable => string.Equals(highlightable.Name, pathOrName, StringComparison.Ordinal)),
                selectedTab);
        }

        var exactMatches = visibleHighlightables
            .Where(highlightable => string.Equals(highlightable.LocationPath, pathOrName, StringComparison.Ordinal))
            .ToList();

        if (exactMatches.Count > 0)
        {
            return OrderCandidates(exactMatches, selectedTab);
        }

        // The loose matches are ranked the same way as exact ones, so rows on the selected tab
        // still lead.
        return OrderCandidates(
            FindExplicitPathFallbackMatches(visibleHighlightables, pathOrName),
            selectedTab);
    }

    /// <summary>
    /// Matches <c>Tab/Command</c> or <c>Tab/Chunk/Command</c> when canonical visible paths differ
    /// (e.g. chunk <c>Format/Size</c> vs model requests <c>Format/Size & Position/CropToFillCommand</c>).
    /// </summary>
    public static IReadOnlyList<Highlightable> FindExplicitPathFallbackMatches(
        IReadOnlyList<Highlightable> visibleHighlightables,
        string pathOrName)
    {
        // The tab is the first segment and the command is the last one. For example, "Format/Size
        // & Position/CropToFillCommand" gives tab "Format" and command "CropToFillCommand". The
        // first pass matches rows by exact Name together with a loose tab match.
        var requestedTabSegment = GetLocationPathTabSegment(pathOrName);
        var commandName = GetLocationPathCommandName(pathOrName);
        // A path ending in a slash has an empty last segment and yields no matches.
        if (string.IsNullOrWhiteSpace(commandName))
        {
            return Array.Empty<Highlightable>();
        }

        var commandMatches = visibleHighlightables
            .Where(highlightable =>
                string.Equals(highlightable.Name, commandName, StringComparison.Ordinal)
                && TabSegmentMatchesLoosely(highlightable, requestedTabSegment))
            .ToList();

        if (commandMatches.Count > 0)
        {
            return commandMatches;
        }

        // The chunk segment is the second path segment. For a two-segment path such as
        // "Home/Font", this is the same text as the command name. So after no command named Font
        // is found, rows whose chunk text loosely matches "Font" on a matching tab are returned.
        var chunkSegment = GetLocationPathChunkSegment(pathOrName);
        if (string.IsNullOrWhiteSpace(chunkSegment))
        {
            return Array.Empty<Highlightable>();
        }

        return visibleHighlightables
            .Where(highlightable =>
                TabSegmentMatchesLoosely(highlightable, requestedTabSegment)
                && ChunkSegmentMatchesLoosely(highlightable, chunkSegment))
            .ToList();
    }

    /// <summary>
    /// Turns the caller's tab into an instance that appears in the pool, so later reference checks
    /// against rows succeed. It prefers the exact instance, then the first pool tab matching by
    /// segment or text, and otherwise returns the input. It returns null only when the input is
    /// null.
    /// </summary>
    public static RibbonTab? ResolveSelectedTab(
        RibbonTab? selectedTab,
        IEnumerable<Highlightable> visiblePool)
    {
        if (selectedTab is null)
        {
            return null;
        }

        var pool = visiblePool.ToList();
        if (pool.Any(highlightable => ReferenceEquals(highlightable.Tab, selectedTab)))
        {
            return selectedTab;
        }

        return pool
            .Select(highlightable => highlightable.Tab)
            .FirstOrDefault(tab => tab is not null && MatchesSelectedTab(tab, selectedTab))
            ?? selectedTab;
    }

    /// <summary>
    /// Either side being null gives false, so status bar rows never match a selected tab. Otherwise
    /// it matches by reference, by case-insensitive path segment, or by case-insensitive Text, so
    /// two tab objects with the same caption count as one tab.
    /// </summary>
    public static bool MatchesSelectedTab(RibbonTab? highlightableTab, RibbonTab? selectedTab)
    {
        if (highlightableTab is null || selectedTab is null)
        {
            return false;
        }

        if (ReferenceEquals(highlightableTab, selectedTab))
        {
            return true;
        }

        return string.Equals(GetTabPathSegment(highlightableTab), GetTabPathSegment(selectedTab), StringComparison.OrdinalIgnoreCase)
            || string.Equals(highlightableTab.Text, selectedTab.Text, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// When a pool is given, the selected tab is first resolved against it. Input order is kept
    /// inside both lists. With no selected tab, every candidate goes to OtherTabs.
    /// </summary>
    public static (IReadOnlyList<Highlightable> SelectedTab, IReadOnlyList<Highlightable> OtherTabs) PartitionBySelectedTab(
        IEnumerable<Highlightable> candidates,
        RibbonTab? selectedTab,
        IReadOnlyList<Highlightable>? visiblePool = null)
    {
        if (visiblePool is not null)
        {
            selectedTab = ResolveSelectedTab(selectedTab, visiblePool);
        }

        var preferred = new List<Highlightable>();
        var others = new List<Highlightable>();

        foreach (var candidate in candidates)
        {
            if (selectedTab is not null && MatchesSelectedTab(candidate.Tab, selectedTab))
            {
                preferred.Add(candidate);
            }
            else
            {
                others.Add(candidate);
            }
        }

        return (preferred, others);
    }

    /// <summary>
    /// Any slash makes the string a path, including a leading or trailing one such as "/Bold".
    /// </summary>
    public static bool IsExplicitLocationPath(string? pathOrName) =>
        !string.IsNullOrWhiteSpace(pathOrName) && pathOrName.Contains('/');

    /// <summary>
    /// True for exactly one slash. "Home/Font" and "Home/" are true; "Home/Font/Bold" and "Bold"
    /// are false.
    /// </summary>
    public static bool IsChunkOnlyLocationPath(string? pathOrName)
    {
        if (string.IsNullOrWhiteSpace(pathOrName))
        {
            return false;
        }

        var firstSlash = pathOrName.IndexOf('/');
        if (firstSlash < 0)
        {
            return false;
        }

        return pathOrName.IndexOf('/', firstSlash + 1) < 0;
    }

    /// <summary>
    /// True when a Tab/Chunk path matches a chunk catalog row but no single command — e.g. grouped
    /// <c>SideMenuHome/Color</c> without a trailing command discriminator. Use chunk-scope highlight.
    /// </summary>
    public static bool ShouldUseChunkHighlightScope(string? path, IReadOnlyList<Highlightable> candidates)
    {
        // Chunk scope is used only for a one-slash path that no candidate's own LocationPath
        // equals, meaning no command row sits at exactly that path. The first candidate must also
        // belong to a chunk, so the result depends on the candidates already being ordered.
        if (!IsChunkOnlyLocationPath(path) || candidates is null || candidates.Count == 0)
        {
            return false;
        }

        if (candidates.Any(highlightable => string.Equals(highlightable.LocationPath, path, StringComparison.Ordinal)))
        {
            return false;
        }

        return candidates[0].Chunk is not null;
    }

    /// <summary>
    /// Builds "Tab/Chunk", for example "Home/Font". Rows lacking a tab or a chunk fall back to
    /// their own full LocationPath.
    /// </summary>
    public static string BuildChunkLocationPath(Highlightable highlightable)
    {
        if (highlightable.Tab is null || highlightable.Chunk is null)
        {
            return highlightable.LocationPath;
        }

        return $"{GetTabPathSegment(highlightable.Tab)}/{SanitizePathSegment(highlightable.Chunk.Text)}";
    }

    /// <summary>
    /// Path echoed to the model after chunk Highlight. Mirrors command Highlight: explicit/shorthand
    /// user paths are concrete targets and are left unchanged; conceptual IDs expand to canonical Tab/Chunk.
    /// </summary>
    public static string GetReportedChunkHighlightPath(string? requestedPath, Highlightable highlightable)
    {
        // One-slash requests are echoed back verbatim, including their original casing. Bare
        // names, three-segment paths and null requests are replaced by the row's canonical
        // Tab/Chunk path.
        if (IsChunkOnlyLocationPath(requestedPath))
        {
            return requestedPath!;
        }

        return BuildChunkLocationPath(highlightable);
    }

    /// <summary>
    /// Returns an empty string for a null row or a null command. A blank Tooltip falls back to the
    /// command Text, and a null Text becomes an empty string.
    /// </summary>
    public static string GetTooltip(Highlightable highlightable)
    {
        if (highlightable?.Command is null)
        {
            return string.Empty;
        }

        var tooltip = highlightable.Command.Tooltip;
        if (string.IsNullOrWhiteSpace(tooltip))
        {
            tooltip = highlightable.Command.Text;
        }

        return tooltip ?? string.Empty;
    }

    /// <summary>Catalog tooltips use <c>Actual UI text|conceptual ID</c>; show the actionable label in UI and model payloads.</summary>
    internal static string FormatTooltipForUserDisplay(string? tooltip)
    {
        // Null or blank input is returned as it is, so the result can be null. Only the first pipe
        // splits the text. For example, "Bold|RibbonBold" gives "Bold", "|RibbonBold" gives
        // "RibbonBold", and text without a pipe is only trimmed.
        if (string.IsNullOrWhiteSpace(tooltip))
        {
            return tooltip!;
        }

        var pipeIndex = tooltip.IndexOf('|');
        if (pipeIndex < 0)
        {
            return tooltip.Trim();
        }

        var actionable = tooltip[..pipeIndex].Trim();
        if (!string.IsNullOrEmpty(actionable))
        {
            return actionable;
        }

        return tooltip[(pipeIndex + 1)..].Trim();
    }

    /// <summary>
    /// The selected tab is resolved against the pool before any comparison. Explicit paths use the
    /// three-bucket path ordering. Otherwise, candidates on the selected tab come first and the
    /// rest follow, each group in its incoming order and without re-sorting.
    /// </summary>
    public static IReadOnlyList<Highlightable> GetHighlightAttemptOrder(
        IReadOnlyList<Highlightable> candidates,
        RibbonTab? selectedTab,
        IReadOnlyList<Highlightable> visiblePool,
        string? explicitLocationPath = null)
    {
        selectedTab = ResolveSelectedTab(selectedTab, visiblePool);

        if (IsExplicitLocationPath(explicitLocationPath))
        {
            return GetExplicitPathAttemptOrder(candidates, selectedTab, explicitLocationPath!);
        }

        var partitioned = PartitionBySelectedTab(candidates, selectedTab);
        var preferred = partitioned.SelectedTab;
        var others = partitioned.OtherTabs;

        if (preferred.Count == 0)
        {
            return others;
        }

        if (others.Count == 0)
        {
            return preferred;
        }

        var ordered = new List<Highlightable>(preferred.Count + others.Count);
        ordered.AddRange(preferred);
        ordered.AddRange(others);
        return ordered;
    }

    /// <summary>
    /// Finds a visible ribbon control on the user's selected tab that performs the same action as
    /// <paramref name="candidate"/>. Tries the same name first, then alternate names, then tooltip, then chunk keyword.
    /// </summary>
    public static IReadOnlyList<Highlightable> FindEquivalentsOnSelectedTab(
        Highlightable candidate,
        RibbonTab? selectedTab,
        IReadOnlyList<Highlightable> visiblePool)
    {
        // When the candidate is already on the selected tab, it is its own only equivalent and no
        // search runs.
        selectedTab = ResolveSelectedTab(selectedTab, visiblePool);
        if (selectedTab is null || candidate == null)
        {
            return Array.Empty<Highlightable>();
        }

        if (MatchesSelectedTab(candidate.Tab, selectedTab))
        {
            return [candidate];
        }

        var equivalents = new List<Highlightable>();

        // Skips null lookups and rows whose LocationPath is already collected, so each lookup adds
        // at most one new row.
        void TryAdd(Highlightable? highlightable)
        {
            if (highlightable == null)
            {
                return;
            }

            if (equivalents.Any(existing => string.Equals(existing.LocationPath, highlightable.LocationPath, StringComparison.Ordinal)))
            {
                return;
            }

            equivalents.Add(highlightable);
        }

        // The four lookups run in this priority, but every result is on the selected tab and so
        // has rank 0. The final OrderCandidates call therefore orders equivalents by LocationPath,
        // not by which lookup found them.
        TryAdd(FindOnSelectedTab(candidate.Name, selectedTab, visiblePool));
        TryAdd(FindOnSelectedTabByAlternateNames(candidate.Name, selectedTab, visiblePool));
        TryAdd(FindOnSelectedTabByTooltip(candidate, selectedTab, visiblePool));
        TryAdd(FindOnSelectedTabByChunkKeyword(candidate, selectedTab, visiblePool));

        return OrderCandidates(equivalents, selectedTab);
    }

    /// <summary>
    /// When the resolved command is not on the user's selected tab, promote an equivalent visible
    /// control on that tab to the front of the list, followed by the remaining candidates.
    /// </summary>
    public static IReadOnlyList<Highlightable> PreferSelectedTabAlternate(
        IReadOnlyList<Highlightable> candidates,
        RibbonTab? selectedTab,
        IReadOnlyList<Highlightable> visiblePool)
    {
        // Nothing changes when the selected tab is unknown, the list is empty, the first candidate
        // is already on the selected tab, or no equivalent exists.
        selectedTab = ResolveSelectedTab(selectedTab, visiblePool);
        if (selectedTab is null || candidates.Count == 0)
        {
            return candidates;
        }

        var requested = candidates[0];
        if (MatchesSelectedTab(requested.Tab, selectedTab))
        {
            return candidates;
        }

        var equivalents = FindEquivalentsOnSelectedTab(requested, selectedTab, visiblePool);
        if (equivalents.Count == 0)
        {
            return candidates;
        }

        // Equivalents lead in their own order. For example, candidates [Format/Arrange,
        // Insert/Arrange] with a Home equivalent give [Home/Arrange, Format/Arrange,
        // Insert/Arrange], and candidates sharing an equivalent's LocationPath are dropped.
        var primary = equivalents[0];
        var ordered = new List<Highlightable> { primary };
        foreach (var alternate in equivalents.Skip(1))
        {
            ordered.Add(alternate);
        }

        foreach (var candidate in candidates)
        {
            if (ordered.Any(existing => string.Equals(existing.LocationPath, candidate.LocationPath, StringComparison.Ordinal)))
            {
                continue;
            }

            ordered.Add(candidate);
        }

        return ordered;
    }

    /// <summary>
    /// Blank input becomes empty. Otherwise the text is trimmed and both slash kinds become
    /// hyphens, so " Size/Position " gives "Size-Position" and cannot split a path.
    /// </summary>
    public static string SanitizePathSegment(string? segment)
    {
        if (string.IsNullOrWhiteSpace(segment))
        {
            return string.Empty;
        }

        return segment.Trim().Replace('/', '-').Replace('\\', '-');
    }

    /// <summary>
    /// Returns the text before the first slash, or the whole string when there is no slash.
    /// </summary>
    private static string GetLocationPathTabSegment(string locationPath)
    {
        if (string.IsNullOrWhiteSpace(locationPath))
        {
            return string.Empty;
        }

        var firstSlash = locationPath.IndexOf('/');
        return firstSlash >= 0 ? locationPath[..firstSlash] : locationPath;
    }

    /// <summary>
    /// Unlike TabSegmentMatchesLoosely, an empty requested segment matches nothing here. "Status
    /// bar" matches only tabless rows, and any other segment requires a tab and a loose match.
    /// </summary>
    private static bool MatchesLocationPathTab(Highlightable highlightable, string tabSegment)
    {
        if (string.IsNullOrWhiteSpace(tabSegment))
        {
            return false;
        }

        if (string.Equals(tabSegment, StatusBarSegment, StringComparison.OrdinalIgnoreCase))
        {
            return highlightable.Tab is null;
        }

        return highlightable.Tab is not null
            && TabSegmentMatchesLoosely(highlightable, tabSegment);
    }

    /// <summary>
    /// Produces "Home tab, Font group" or "Home tab". The chunk name is the raw chunk Text, not the
    /// sanitized path form.
    /// </summary>
    private static string GetLocationLabel(Highlightable highlightable)
    {
        if (highlightable.Tab is null)
        {
            return StatusBarSegment;
        }

        var tabSegment = GetTabPathSegment(highlightable.Tab);
        var chunkName = highlightable.Chunk?.Text;
        if (!string.IsNullOrWhiteSpace(chunkName))
        {
            return $"{tabSegment} tab, {chunkName} group";
        }

        return $"{tabSegment} tab";
    }

    /// <summary>
    /// A null row or a tabless row gets the localized status bar label. Otherwise the tab segment
    /// and the raw chunk text are passed to the tab-and-chunk or tab-only resource format.
    /// </summary>
    private static string GetLocalizedLocationLabel(Highlightable highlightable)
    {
        if (highlightable?.Tab is null)
        {
            return Resources.ShowMeHighlightLocationStatusBar;
        }

        var tabSegment = GetTabPathSegment(highlightable.Tab);
        var chunkName = highlightable.Chunk?.Text;
        if (!string.IsNullOrWhiteSpace(chunkName))
        {
            return string.Format(
                CultureInfo.CurrentCulture,
                Resources.ShowMeHighlightLocationTabChunkFormat,
                tabSegment,
                chunkName);
        }

        return string.Format(
            CultureInfo.CurrentCulture,
            Resources.ShowMeHighlightLocationTabFormat,
            tabSegment);
    }

    /// <summary>
    /// Tabless rows always count as visible. For a tab whose widget lookup returns null, the strip
    /// counts as hidden.
    /// </summary>
    private static bool IsTabStripVisible(Highlightable highlightable)
    {
        if (highlightable.Tab is null)
        {
            return true;
        }

        return highlightable.Tab.GetTabWidget()?.Visible ?? false;
    }

    private static string GetStableTooltip(Highlightable? highlightable)
    {
        if (highlightable == null)
        {
            return string.Empty;
        }

        // Derived from the row's Name, not from the command, so it does not follow the displayed
        // tooltip language. For example, "RibbonCropToFillCommand" gives "Crop To Fill".
        return HumanizeCommandTypeName(highlightable.Name);
    }

    private static string GetStableLocationLabel(Highlightable highlightable)
    {
        if (highlightable?.Tab is null)
        {
            return StatusBarSegment;
        }

        // The same "X tab, Y group" shape as GetLocationLabel, but both parts come from type names
        // or the stored path rather than captions.
        var tabSegment = GetStableTabLabel(highlightable);
        var chunkSegment = GetStableChunkLabel(highlightable.Chunk);
        if (!string.IsNullOrWhiteSpace(chunkSegment))
        {
            return $"{tabSegment} tab, {chunkSegment} group";
        }

        return $"{tabSegment} tab";
    }

    private static string GetStableTabLabel(Highlightable highlightable)
    {
        if (highlightable?.Tab is null)
        {
            return string.Empty;
        }

        // Unlike GetTabPathSegment, a command type that is not shaped like RibbonTab…Command is
        // humanized as a generic type name instead of falling back to the caption. Other tab types
        // use the first segment of the row's LocationPath, never the tab Text.
        if (highlightable.Tab is Zaldaren.Windows.Forms.Ribbon.RibbonTab storylineTab && storylineTab.Command is not null)
        {
            var commandTypeName = storylineTab.Command.GetType().Name;
            var humanized = HumanizeRibbonTabCommandTypeName(commandTypeName);
            if (!string.IsNullOrEmpty(humanized))
            {
                return SanitizePathSegment(humanized);
            }

            return SanitizePathSegment(HumanizeCommandTypeName(commandTypeName));
        }

        var tabSegment = GetLocationPathTabSegment(highlightable.LocationPath);
        if (!string.IsNullOrWhiteSpace(tabSegment))
        {
            return SanitizePathSegment(tabSegment);
        }

        return string.Empty;
    }

    private static string? GetStableChunkLabel(RibbonChunk? chunk)
    {
        // Returns null when there is no chunk command. Otherwise it prefers the
        // RibbonChunk…Command form: "RibbonChunkFontCommand" gives "Font", while
        // "FontGroupCommand" falls back to "Font Group".
        if (chunk?.Command == null)
        {
            return null;
        }

        var chunkTypeName = chunk.Command.GetType().Name;
        return HumanizeRibbonChunkCommandTypeName(chunkTypeName)
            ?? HumanizeCommandTypeName(chunkTypeName);
    }

    /// <summary>
    /// Legacy generic placeholder and contextual tabs whose segment ends in <c>Format</c> (e.g. <c>ShapeFormat</c>).
    /// </summary>
    private static bool IsFormatTabPathSegment(string tabSegment)
    {
        // Matches the bare "Format" placeholder, starred or spaced variants of it, and any segment
        // ending in "Format" case-insensitively, for example "Shape Format" or "TextBoxFormat".
        return IsLegacyFormatTabPlaceholder(tabSegment)
            || (!string.IsNullOrWhiteSpace(tabSegment)
                && tabSegment.EndsWith("Format", StringComparison.OrdinalIgnoreCase));
    }

    private static string GetLocationPathCommandName(string locationPath)
    {
        if (string.IsNullOrWhiteSpace(locationPath))
        {
            return string.Empty;
        }

        // Returns the last segment, or the whole string when there is no slash. A trailing slash
        // gives an empty string.
        var lastSlash = locationPath.LastIndexOf('/');
        return lastSlash >= 0 ? locationPath[(lastSlash + 1)..] : locationPath;
    }

    private static string GetLocationPathChunkSegment(string locationPath)
    {
        if (string.IsNullOrWhiteSpace(locationPath))
        {
            return string.Empty;
        }

        // Returns the second segment. For "A/B/C" this is "B", for "A/B" it is also "B", and
        // without a slash it is empty.
        var firstSlash = locationPath.IndexOf('/');
        if (firstSlash < 0)
        {
            return string.Empty;
        }

        var remainder = locationPath[(firstSlash + 1)..];
        var secondSlash = remainder.IndexOf('/');
        return secondSlash >= 0 ? remainder[..secondSlash] : remainder;
    }

    /// <summary>
    /// Tries three matches in turn: equality with the sanitized chunk text, equality with one of
    /// its tokens, and, for requests of at least four characters, a case-insensitive substring.
    /// Against "Size &amp; Position", "Size" matches by token, "Posit" by substring, and "Pos" not
    /// at all.
    /// </summary>
    private static bool ChunkSegmentMatchesLoosely(Highlightable highlightable, string requestedChunkSegment)
    {
        if (string.IsNullOrWhiteSpace(requestedChunkSegment))
        {
            return false;
        }

        var chunkText = highlightable.Chunk?.Text;
        if (string.IsNullOrWhiteSpace(chunkText))
        {
            return false;
        }

        var sanitized = SanitizePathSegment(chunkText);
        if (string.Equals(sanitized, requestedChunkSegment, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        if (ChunkSegmentMatchesByToken(sanitized, requestedChunkSegment))
        {
            return true;
        }

        return requestedChunkSegment.Length >= 4
            && sanitized.Contains(requestedChunkSegment, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Grouped catalog chunks look like <c>Format/Size &amp; Position</c>. Model paths often use
    /// <c>Format/Size</c> — match the <c>Size</c> token inside the composite label, not only equality or substring.
    /// </summary>
    private static bool ChunkSegmentMatchesByToken(string chunkSegment, string requestedChunkSegment)
    {
        // Splits on spaces, ampersands and hyphens. Hyphens are included because sanitizing turns
        // slashes in chunk text into hyphens. Empty pieces are dropped, so "Size & Position" gives
        // the tokens Size and Position.
        var tokens = chunkSegment.Split(
            new[] { ' ', '&', '-' },
            StringSplitOptions.RemoveEmptyEntries);

        foreach (var token in tokens)
        {
            if (string.Equals(token, requestedChunkSegment, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// An empty request matches every row, including tabless ones. "Status bar" matches only
    /// tabless rows, and the bare Format placeholder matches any format tab.
    /// </summary>
    private static bool TabSegmentMatchesLoosely(Highlightable highlightable, string requestedTabSegment)
    {
        if (string.IsNullOrWhiteSpace(requestedTabSegment))
        {
            return true;
        }

        if (string.Equals(requestedTabSegment, StatusBarSegment, StringComparison.OrdinalIgnoreCase))
        {
            return highlightable.Tab is null;
        }

        if (highlightable.Tab is null)
        {
            return false;
        }

        var tabSegment = GetTabPathSegment(highlightable.Tab);
        if (IsLegacyFormatTabPlaceholder(requestedTabSegment))
        {
            return IsFormatTabPathSegment(tabSegment);
        }

        // Otherwise the match is case-insensitive equality or a suffix in either direction. For
        // example, request "Layout" matches segment "Page Layout", and request "Page Layout"
        // matches segment "Layout".
        return string.Equals(tabSegment, requestedTabSegment, StringComparison.OrdinalIgnoreCase)
            || tabSegment.EndsWith(requestedTabSegment, StringComparison.OrdinalIgnoreCase)
            || requestedTabSegment.EndsWith(tabSegment, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Splits candidates into three buckets. Rows matching the path's tab come first and rows on
    /// neither that tab nor the selected tab come next; both are ranked. Rows on the selected tab
    /// but not the requested tab come last in incoming order. A row on both tabs lands in the first
    /// bucket.
    /// </summary>
    private static IReadOnlyList<Highlightable> GetExplicitPathAttemptOrder(
        IReadOnlyList<Highlightable> candidates,
        RibbonTab? selectedTab,
        string explicitLocationPath)
    {
        var requestedTabSegment = GetLocationPathTabSegment(explicitLocationPath);
        var requestedTabMatches = new List<Highlightable>();
        var otherTabMatches = new List<Highlightable>();
        var contextualFormatTabMatches = new List<Highlightable>();

        foreach (var candidate in candidates)
        {
            if (MatchesLocationPathTab(candidate, requestedTabSegment))
            {
                requestedTabMatches.Add(candidate);
            }
            else if (selectedTab is not null && MatchesSelectedTab(candidate.Tab, selectedTab))
            {
                otherTabMatches.Add(candidate);
            }
            else
            {
                contextualFormatTabMatches.Add(candidate);
            }
        }

        // Every candidate lands in exactly one bucket, so this returns the input only when it is
        // empty.
        if (requestedTabMatches.Count == 0 && otherTabMatches.Count == 0 && contextualFormatTabMatches.Count == 0)
        {
            return candidates;
        }

        var ordered = new List<Highlightable>(
            requestedTabMatches.Count + contextualFormatTabMatches.Count + otherTabMatches.Count);

        ordered.AddRange(OrderCandidates(requestedTabMatches, selectedTab));
        ordered.AddRange(OrderCandidates(contextualFormatTabMatches, selectedTab));
        ordered.AddRange(otherTabMatches);
        return ordered;
    }

    private static Highlightable? FindOnSelectedTabByAlternateNames(
        string commandName,
        RibbonTab selectedTab,
        IReadOnlyList<Highlightable> visiblePool)
    {
        // Names without an entry in the alternates table yield null at once.
        if (!SelectedTabCommandAlternates.TryGetValue(commandName, out var alternateNames))
        {
            return null;
        }

        foreach (var alternateName in alternateNames)
        {
            var match = FindOnSelectedTab(alternateName, selectedTab, visiblePool);
            if (match != null)
            {
                return match;
            }
        }

        return null;
    }

    private static Highlightable? FindOnSelectedTab(
        string commandName,
        RibbonTab selectedTab,
        IReadOnlyList<Highlightable> visiblePool)
    {
        // Returns the first row in pool order with the exact Name (ordinal comparison) on the
        // selected tab, or null.
        return visiblePool.FirstOrDefault(highlightable =>
            string.Equals(highlightable.Name, commandName, StringComparison.Ordinal)
            && MatchesSelectedTab(highlightable.Tab, selectedTab));
    }

    private static Highlightable? FindOnSelectedTabByTooltip(
        Highlightable candidate,
        RibbonTab selectedTab,
        IReadOnlyList<Highlightable> visiblePool)
    {
        // Candidates with no tooltip and no command text are not matched this way. Otherwise the
        // first selected-tab row whose tooltip, or fallback text, equals it case-insensitively is
        // returned.
        var tooltip = GetTooltip(candidate);
        if (string.IsNullOrWhiteSpace(tooltip))
        {
            return null;
        }

        return visiblePool.FirstOrDefault(highlightable =>
            MatchesSelectedTab(highlightable.Tab, selectedTab)
            && string.Equals(GetTooltip(highlightable), tooltip, StringComparison.OrdinalIgnoreCase));
    }

    private static Highlightable? FindOnSelectedTabByChunkKeyword(
        Highlightable candidate,
        RibbonTab selectedTab,
        IReadOnlyList<Highlightable> visiblePool)
    {
        // Keywords are tried in order, and the first keyword with any hit wins. Each hit is a
        // selected-tab row whose chunk text contains the keyword case-insensitively, and among the
        // hits the one first in LocationPath order is returned.
        foreach (var keyword in GetChunkKeywords(candidate))
        {
            var matches = visiblePool
                .Where(highlightable =>
                    MatchesSelectedTab(highlightable.Tab, selectedTab)
                    && !string.IsNullOrWhiteSpace(highlightable.Chunk?.Text)
                    && highlightable.Chunk!.Text.Contains(keyword, StringComparison.OrdinalIgnoreCase))
                .ToList();

            if (matches.Count > 0)
            {
                return OrderCandidates(matches, selectedTab)[0];
            }
        }

        return null;
    }

    /// <summary>
    /// Keywords are, in order, the candidate's chunk text, its tooltip, and "Arrange" when its Name
    /// contains that word. Duplicates are removed case-insensitively. Name is read without a null
    /// check, so a null Name would throw here.
    /// </summary>
    private static IEnumerable<string> GetChunkKeywords(Highlightable candidate)
    {
        var keywords = new List<string>();

        if (!string.IsNullOrWhiteSpace(candidate.Chunk?.Text))
        {
            keywords.Add(candidate.Chunk.Text);
        }

        var tooltip = GetTooltip(candidate);
        if (!string.IsNullOrWhiteSpace(tooltip))
        {
            keywords.Add(tooltip);
        }

        if (candidate.Name.Contains("Arrange", StringComparison.OrdinalIgnoreCase))
        {
            keywords.Add("Arrange");
        }

        return keywords.Distinct(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The Home check runs before the visibility check, so a visible Home tab ranks 100, behind any
    /// other visible tab at 50. For example, a selected Insert tab is 0, a visible Design tab 50,
    /// Home 100, a hidden tab at index 3 gives 203, a tab not found in its ribbon 500, and a status
    /// bar row 1000.
    /// </summary>
    private static int GetCandidateRank(Highlightable highlightable, RibbonTab? selectedTab)
    {
        if (highlightable.Tab is null)
        {
            return 1000;
        }

        if (selectedTab is not null && MatchesSelectedTab(highlightable.Tab, selectedTab))
        {
            return 0;
        }

        if (string.Equals(GetTabPathSegment(highlightable.Tab), "Home", StringComparison.OrdinalIgnoreCase))
        {
            return 100;
        }

        if (IsTabStripVisible(highlightable))
        {
            return 50;
        }

        var tabIndex = highlightable.Tab.Ribbon?.Tabs.IndexOf(highlightable.Tab) ?? -1;
        return tabIndex >= 0 ? 200 + tabIndex : 500;
    }

    /// <summary>
    /// True for "Format" after trimming whitespace and surrounding asterisks, so "*Format*" and "
    /// Format " count but "Shape Format" does not.
    /// </summary>
    private static bool IsLegacyFormatTabPlaceholder(string? tabSegment) =>
        string.Equals(NormalizeLegacyFormatTabSegment(tabSegment), "Format", StringComparison.OrdinalIgnoreCase);

    private static string NormalizeLegacyFormatTabSegment(string? tabSegment)
    {
        if (string.IsNullOrWhiteSpace(tabSegment))
        {
            return string.Empty;
        }

        return SanitizePathSegment(tabSegment.Trim().Trim('*').Trim());
    }

    /// <summary>
    /// Keeps only the middle of a RibbonTab…Command type name and splits it into words. For
    /// example, "RibbonTabShapeFormatCommand" gives "Shape Format". A bare "RibbonTabCommand" fails
    /// the length check and gives null.
    /// </summary>
    private static string? HumanizeRibbonTabCommandTypeName(string? typeName)
    {
        if (string.IsNullOrEmpty(typeName)
            || !typeName.StartsWith("RibbonTab", StringComparison.Ordinal)
            || !typeName.EndsWith("Command", StringComparison.Ordinal)
            || typeName.Length <= "RibbonTab".Length + "Command".Length)
        {
            return null;
        }

        var middle = typeName["RibbonTab".Length..^"Command".Length];
        return string.IsNullOrEmpty(middle) ? null : HumanizePascalCase(middle);
    }

    /// <summary>
    /// The chunk counterpart of the tab humanizer. For example, "RibbonChunkSizeAndPositionCommand"
    /// gives "Size And Position", and names without both affixes give null.
    /// </summary>
    private static string? HumanizeRibbonChunkCommandTypeName(string? typeName)
    {
        if (string.IsNullOrEmpty(typeName)
            || !typeName.StartsWith("RibbonChunk", StringComparison.Ordinal)
            || !typeName.EndsWith("Command", StringComparison.Ordinal)
            || typeName.Length <= "RibbonChunk".Length + "Command".Length)
        {
            return null;
        }

        var middle = typeName["RibbonChunk".Length..^"Command".Length];
        return string.IsNullOrEmpty(middle) ? null : HumanizePascalCase(middle);
    }

    /// <summary>
    /// Removes a trailing "Command" and then a leading "Ribbon", both case-sensitively, before
    /// splitting the name into words. For example, "RibbonCropToFillCommand" gives "Crop To Fill",
    /// and blank input gives an empty string.
    /// </summary>
    private static string HumanizeCommandTypeName(string? commandTypeName)
    {
        if (string.IsNullOrWhiteSpace(commandTypeName))
        {
            return string.Empty;
        }

        var name = commandTypeName;
        if (name.EndsWith("Command", StringComparison.Ordinal))
        {
            name = name[..^"Command".Length];
        }

        if (name.StartsWith("Ribbon", StringComparison.Ordinal))
        {
            name = name["Ribbon".Length..];
        }

        return HumanizePascalCase(name);
    }

    /// <summary>
    /// Inserts a space only before an uppercase letter that follows a lowercase one. Runs of
    /// capitals and digits are not split, so "ShowHTMLView" gives "Show HTMLView" and "Page2Up"
    /// stays "Page2Up".
    /// </summary>
    private static string HumanizePascalCase(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }

        var builder = new StringBuilder(value.Length + 8);
        for (var i = 0; i < value.Length; i++)
        {
            var ch = value[i];
            if (i > 0 && char.IsUpper(ch) && char.IsLower(value[i - 1]))
            {
                builder.Append(' ');
            }

            builder.Append(ch);
        }

        return builder.ToString();
    }
}
