/*
 * Searches the open project's display-language text for topic terms and related terms, and returns
 * the places found as a grouped, clickable list. ExecuteAsync validates the terms, then reads the
 * project model on the main thread to collect candidate texts per scene and per slide base. It
 * then moves to a background thread to match those texts. Places reached only through related
 * terms get slide and scene context and go to the relevance checker, and unconfirmed ones are
 * dropped. BuildResult groups what remains by place, caps the list and picks the summary message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.References.Args;
using ElbeLia.AI.Chat.Tools.References.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Properties;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.Tools.References;

/// <summary>
/// Finds places by searching readable project language.
/// </summary>
[Description("Searches the whole course for a topic and lists every place it appears, with links the user can click to open each one. Searches scenes, slides, layers, shape states, masters, layouts, and feedback masters, in the project's current display language only. Matches words, not meaning, in any language: pass the topic's own words as Terms and synonyms and related words as RelatedTerms, in the course's language. Places found only through RelatedTerms are listed only when a relevance check confirms they cover the topic. Read-only.")]
internal sealed class FindReferencesTool(
    JoinableTaskFactory joinableTaskFactory,
    IProjectProvider projectProvider,
    ProjectModelHelper projectModelHelper,
    TextEditorHelper textEditorHelper,
    IFindReferencesRelevanceChecker relevanceChecker)
    : AsyncToolBase<FindReferencesToolArgs>
{
    /// <summary>
    /// Caps both the number of places listed and the number of related-only places sent to the
    /// relevance checker.
    /// </summary>
    internal const int MaxResults = 200;
    /// <summary>
    /// When a place's own slide text is shorter than this many characters, text from the scene's
    /// other slides is added as extra context.
    /// </summary>
    internal const int MinSlideTextLength = 400;
    /// <summary>
    /// Character caps for the joined slide text and scene text passed to the relevance checker.
    /// </summary>
    internal const int MaxSlideTextLength = 6000;
    internal const int MaxSceneTextLength = 8000;

    public override ResponseType ResponseType => ResponseType.Conversation;

    /// <summary>
    /// The project model is read only on the main thread, and the matching and relevance check run
    /// off it, so the thread switches below must stay in this order.
    /// </summary>
    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        FindReferencesToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        // A null args yields no terms and returns a failure here, so the later uses of args only
        // run when args is present.
        var terms = NormalizeTerms(args?.Terms);
        if (terms.Count == 0)
        {
            return ToolResult.Failure("At least one search term is required.");
        }

        // Related terms that repeat a topic term, ignoring case, are dropped, so such a word
        // counts only as a topic match; Terms ["Fire"] with RelatedTerms ["fire", "smoke"] leaves
        // ["smoke"].
        var relatedTerms = NormalizeTerms(args.RelatedTerms)
            .Except(terms, StringComparer.OrdinalIgnoreCase)
            .ToList();
        // The limit is checked after de-duplication, so 13 terms where two differ only by case
        // pass as 12.
        if (terms.Count > 12
            || relatedTerms.Count > 12)
        {
            return ToolResult.Failure("Pass at most 12 search terms. Search again with the most specific ones.");
        }

        // A missing or empty field list falls back to the defaults, and repeated fields are
        // removed.
        var fields = args.Fields is { Count: > 0 }
            ? args.Fields.Distinct().ToList()
            : FindReferencesToolArgs.DefaultFields;

        // The project and its scenes and slides are read on the main thread, which
        // CollectCandidatesAsync keeps until it returns.
        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
        var project = projectProvider.Project;
        if (project is null)
        {
            return ToolResult.Failure("No project is open.");
        }

        var projectLanguage = project.Languages?.DisplayLanguage;
        if (projectLanguage is null)
        {
            return ToolResult.Failure("The project's display language isn't available, so the course can't be searched.");
        }

        // Decides which culture the matcher compares words with and which language name the
        // relevance checker receives.
        var contentCulture = ResolveContentCulture(args.ContentLanguage, projectLanguage);
        var matcher = new ReferenceTextMatcher(terms, args.WholeWord ?? false, contentCulture, relatedTerms);

        IScene? sceneScope = null;
        if (!string.IsNullOrWhiteSpace(args.SceneId))
        {
            // The id is trimmed for the lookup, but the failure message shows it as passed.
            sceneScope = projectModelHelper.GetSceneFromId(args.SceneId!.Trim());
            if (sceneScope is null)
            {
                return ToolResult.Failure(
                    $"Scene with id '{args.SceneId}' was not found.");
            }
        }

        // Full slide text is gathered only when related terms exist, because it serves only as
        // context for the relevance check.
        var (candidates, slideTexts) = await CollectCandidatesAsync(
            project,
            sceneScope,
            projectLanguage,
            fields,
            readSlideText: relatedTerms.Count > 0,
            cancellationToken);

        // Leaves the main thread so matching and the relevance call do not block it.
        await TaskScheduler.Default;
        cancellationToken.ThrowIfCancellationRequested();

        var matches = FindMatches(candidates, matcher, cancellationToken);
        // Only the first MaxResults related-only places get context; any beyond that are counted
        // below as unverified.
        var relatedPlaceContexts = BuildRelatedPlaceContexts(matches, slideTexts, MaxResults);
        var unverifiedPlaceCount = CountRelatedOnlyPlaces(matches) - relatedPlaceContexts.Count;
        // The empty default means that with no related-only places nothing is checked, kept or
        // marked as unchecked.
        var relevanceSummary = new FindReferencesRelevanceResult(new HashSet<string>(), 0);
        if (relatedPlaceContexts.Count > 0)
        {
            relevanceSummary = await relevanceChecker.CheckPlacesAsync(
                args.Question,
                contentCulture.Name,
                relatedPlaceContexts,
                cancellationToken).ConfigureAwait(false);
        }

        matches = KeepRelevantPlaces(matches, relevanceSummary.RelevantPlaceIds);
        // The relevance check is reported as failed when the checker left places unchecked or when
        // places past the cap were never sent.
        return BuildResult(
            terms,
            relatedTerms,
            contentCulture,
            matches,
            new FindReferencesRelevanceSummary(
                relatedPlaceContexts.Count,
                relevanceSummary.RelevantPlaceIds.Count,
                relevanceSummary.UncheckedPlaceCount + unverifiedPlaceCount > 0));
    }

    private async Task<(IReadOnlyList<ProjectReferenceSearchCandidate> Candidates, IReadOnlyList<ProjectReferenceSlideText> SlideTexts)> CollectCandidatesAsync(
        IProject project,
        IScene? sceneScope,
        ILanguage language,
        IReadOnlyList<FindReferencesField> fields,
        bool readSlideText,
        CancellationToken cancellationToken)
    {
        var candidates = new List<ProjectReferenceSearchCandidate>();
        var slideTexts = new List<ProjectReferenceSlideText>();

        // Either the one requested scene or every scene in the project is searched.
        var scenes = sceneScope is null
            ? project.GetAllScenes().ToArray()
            : [sceneScope];
        foreach (var scene in scenes)
        {
            candidates.AddRange(ProjectReferenceSearchCollector.CollectScene(scene, language, fields));
        }

        // With a scene scope, each slide is listed before its own sub-slides.
        var slideBases = sceneScope is null
            ? ProjectModelHelper.EnumerateSlideBases(project, true).ToList()
            : sceneScope.Slides.SelectMany(slide => slide.SubSlides.Cast<ISlideBase>().Prepend(slide)).ToList();
        // Slide text fields are added so a whole slide's text can be joined for context; the
        // filter below keeps them out of the matches unless they were requested.
        var slideFields = readSlideText
            ? fields.Union(ProjectReferenceSearchCollector.SlideTextFields).ToList()
            : fields;

        foreach (var slideBase in slideBases)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var slideCandidates = ProjectReferenceSearchCollector.CollectSlideBase(
                slideBase,
                language,
                slideFields,
                textEditorHelper.GetPlainText);
            candidates.AddRange(slideCandidates.Where(candidate => fields.Contains(candidate.Field)));
            if (readSlideText && slideCandidates.Count > 0)
            {
                // The slide text is tagged with the first candidate's location and joins every
                // candidate collected for this slide base.
                slideTexts.Add(new ProjectReferenceSlideText(slideCandidates[0].Reference.Location, ProjectReferenceSearchCollector.JoinSlideText(slideCandidates)));
            }

            // Forces a yield on the main thread after each slide base, letting other main-thread
            // work run before the next slide is read.
            await joinableTaskFactory.SwitchToMainThreadAsync(true, cancellationToken);
        }

        return (candidates, slideTexts);
    }

    /// <summary>
    /// Tries ContentLanguage first, then the project language name, and skips blank or unknown
    /// names. For example, a blank ContentLanguage with project name "fr-FR" gives fr-FR. If
    /// neither name resolves, the result is InvariantCulture.
    /// </summary>
    internal static CultureInfo ResolveContentCulture(string? contentLanguage, ILanguage projectLanguage)
    {
        foreach (var name in new[] { contentLanguage, projectLanguage?.Name })
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                continue;
            }

            try
            {
                return CultureInfo.GetCultureInfo(name.Trim());
            }
            catch (CultureNotFoundException)
            {
            }
        }

        return CultureInfo.InvariantCulture;
    }

    /// <summary>
    /// Null input gives an empty list. Blank terms are dropped, the rest trimmed, and
    /// case-insensitive duplicates collapse to the first one, so [" Fire ", "fire", ""] becomes
    /// ["Fire"].
    /// </summary>
    internal static IReadOnlyList<string> NormalizeTerms(IEnumerable<string> terms) =>
        (terms ?? [])
        .Where(term => !string.IsNullOrWhiteSpace(term))
        .Select(term => term.Trim())
        .Distinct(StringComparer.OrdinalIgnoreCase)
        .ToList();

    /// <summary>
    /// Produces at most one match per candidate, carrying the matcher's snippet and whether it came
    /// from a related term. Each match's reference is a copy whose detail line shows the snippet.
    /// </summary>
    internal static IReadOnlyList<FindReferencesMatch> FindMatches(
        IReadOnlyList<ProjectReferenceSearchCandidate> candidates,
        ReferenceTextMatcher matcher,
        CancellationToken cancellationToken)
    {
        var matches = new List<FindReferencesMatch>();
        foreach (var candidate in candidates)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var textMatch = matcher.FindMatch(candidate.Text);
            if (textMatch is null)
            {
                continue;
            }

            var detail = FormatDetail(candidate.DetailLabel, textMatch.Snippet);

            matches.Add(new FindReferencesMatch(
                candidate.Field,
                textMatch.Snippet,
                candidate.Reference with { DetailLine = detail },
                textMatch.IsRelated));
        }

        return matches;
    }

    /// <summary>
    /// Builds checker context for places whose every match came from related terms. Slide text
    /// comes only from texts in the same group kind, scene and slide, so a scene-level place with
    /// an empty SlideId gets none. When that text is under MinSlideTextLength, for example 250
    /// characters, the scene's other slides are joined up to MaxSceneTextLength.
    /// </summary>
    internal static IReadOnlyList<FindReferencesPlaceContext> BuildRelatedPlaceContexts(
        IReadOnlyList<FindReferencesMatch> matches,
        IReadOnlyList<ProjectReferenceSlideText> slideTexts,
        int maxPlaces = int.MaxValue)
    {
        var contexts = new List<FindReferencesPlaceContext>();
        var relatedOnlyPlaces = GetRelatedOnlyPlaces(matches);
        foreach (var place in relatedOnlyPlaces.Take(maxPlaces))
        {
            var location = place.First().Reference.Location!;
            var slideText = JoinText(slideTexts.Where(text =>
                    location.SlideId != Guid.Empty
                    && IsSameScene(text.Location, location)
                    && text.Location.SlideId == location.SlideId),
                MaxSlideTextLength);
            var sceneText = slideText.Length < MinSlideTextLength
                ? JoinText(slideTexts.Where(text => IsSameScene(text.Location, location) && text.Location.SlideId != location.SlideId), MaxSceneTextLength)
                : null;
            contexts.Add(new FindReferencesPlaceContext
            {
                PlaceId = place.Key,
                Place = ProjectReferenceSearchCollector.FormatPlace(location),
                Matches = place.Select(match => match.Snippet).Distinct(StringComparer.Ordinal).ToList(),
                SlideText = slideText,
                SceneText = string.IsNullOrEmpty(sceneText) ? null : sceneText
            });
        }
        return contexts;
    }

    internal static int CountRelatedOnlyPlaces(IReadOnlyList<FindReferencesMatch> matches) =>
        GetRelatedOnlyPlaces(matches).Count();

    /// <summary>
    /// Matches without a location are ignored; a place counts only when all its matches are
    /// related.
    /// </summary>
    private static IEnumerable<IGrouping<string, FindReferencesMatch>> GetRelatedOnlyPlaces(
        IReadOnlyList<FindReferencesMatch> matches) =>
        matches
            .Where(match => match.Reference.Location is not null)
            .GroupBy(match => GetPlaceId(match.Reference.Location!))
            .Where(place => place.All(match => match.IsRelated));

    /// <summary>
    /// Topic matches are always kept. A related match is kept only when it has a location and its
    /// place also has a topic match or was confirmed by the checker, so related matches without a
    /// location are dropped.
    /// </summary>
    internal static IReadOnlyList<FindReferencesMatch> KeepRelevantPlaces(
        IReadOnlyList<FindReferencesMatch> matches,
        ISet<string> relevantPlaceIds)
    {
        var placesWithTopicMatches = matches
            .Where(match => !match.IsRelated && match.Reference.Location is not null)
            .Select(match => GetPlaceId(match.Reference.Location!))
            .ToHashSet(StringComparer.Ordinal);
        return matches
            .Where(match => !match.IsRelated
                || match.Reference.Location is { } location
                && (placesWithTopicMatches.Contains(GetPlaceId(location))
                    || relevantPlaceIds.Contains(GetPlaceId(location))))
            .ToList();
    }

    internal static FindReferencesToolGroupedResult BuildResult(
        IReadOnlyList<string> terms,
        IReadOnlyList<string> relatedTerms,
        CultureInfo contentCulture,
        IReadOnlyList<FindReferencesMatch> matches,
        FindReferencesRelevanceSummary? relevance)
    {
        var places = GroupByPlace(matches);
        // The list is truncated only when there are more than MaxResults places, not matches.
        var limited = places.Take(MaxResults).ToList();
        var isTruncated = places.Count > limited.Count;

        string message;
        // A related-only result takes precedence over the truncation message, which then does not
        // appear even when the list was cut.
        if (matches.Count == 0)
        {
            message = Resources.FindReferencesNoMatches;
        }
        else if (matches.All(match => match.IsRelated))
        {
            message = string.Format(
                CultureInfo.CurrentCulture,
                Resources.FindReferencesRelatedOnlySummaryFormat,
                terms.FirstOrDefault() ?? string.Empty,
                places.Count);
        }
        else if (isTruncated)
        {
            message = string.Format(
                CultureInfo.CurrentCulture,
                Resources.FindReferencesTruncatedSummaryFormat,
                places.Count,
                limited.Count);
        }
        else
        {
            message = string.Format(
                CultureInfo.CurrentCulture,
                Resources.FindReferencesSummaryFormat,
                places.Count);
        }

        // InvariantCulture has an empty name, so the response then reports no content language.
        var response = new FindReferencesToolResponse
        {
            ContentLanguage = string.IsNullOrEmpty(contentCulture.Name) ? null : contentCulture.Name,
            Terms = terms,
            RelatedTerms = relatedTerms,
            MatchCount = matches.Count,
            PlaceCount = places.Count,
            RelatedPlacesChecked = relevance?.PlacesChecked ?? 0,
            RelatedPlacesKept = relevance?.PlacesKept ?? 0,
            RelevanceCheckFailed = relevance?.CheckFailed ?? false,
            IsTruncated = isTruncated,
            Message = message
        };

        var listResult = new ProjectReferenceListResultItem(message, limited);

        return new FindReferencesToolGroupedResult(response, listResult);
    }

    /// <summary>
    /// References without a location, or marked as other, get a key unique to their position ("#0",
    /// "#1", …) so they never merge. The rest group by place id in order of first appearance. A
    /// single-match place keeps its own reference. Several matches become one entry showing the
    /// count and the first match's detail. It targets the scene when SlideId is empty, otherwise
    /// the layer when on a layer, else the slide.
    /// </summary>
    internal static IReadOnlyList<ProjectReference> GroupByPlace(IReadOnlyList<FindReferencesMatch> matches)
    {
        var places = new List<ProjectReference>();
        foreach (var group in matches
            .Select(match => match.Reference)
            .Select((reference, index) => (reference, index))
            .GroupBy(item => item.reference.Location is null || item.reference.IsOther
                    ? string.Format(CultureInfo.InvariantCulture, "#{0}", item.index)
                    : GetPlaceId(item.reference.Location),
                item => item.reference))
        {
            var group_list = group.ToList();
            if (group_list.Count == 1)
            {
                places.Add(group_list[0]);
                continue;
            }

            var first = group_list[0];
            places.Add(new ProjectReference
            {
                ShortTitle = string.Format(CultureInfo.CurrentCulture, Resources.FindReferencesPlaceMatchCountFormat, group_list.Count),
                DetailLine = first.DetailLine,
                EntryKind = ProjectReferenceEntryKind.Location,
                Location = first.Location!,
                NavigationKind = first.Location!.SlideId == Guid.Empty
                    ? ProjectReferenceNavigationTargetKind.Scene
                    : ProjectReferenceNavigationTargetKind.SlideBase,
                NavigationTargetId = first.Location.SlideId == Guid.Empty
                    ? first.Location.SceneId
                    : (first.Location.IsOnLayer ? first.Location.LayerId : first.Location.SlideId)
            });
        }

        return places;
    }

    /// <summary>
    /// Guids use the "N" format (32 digits, no hyphens) with invariant formatting, so the same
    /// location always yields the same id string.
    /// </summary>
    internal static string GetPlaceId(ProjectReferenceLocation location) =>
        FormattableString.Invariant($"{location.GroupKind}:{location.SceneId:N}:{location.SlideId:N}:{location.LayerId:N}");

    private static bool IsSameScene(ProjectReferenceLocation first, ProjectReferenceLocation second) =>
        first.GroupKind == second.GroupKind && first.SceneId == second.SceneId;

    /// <summary>
    /// Joins non-blank texts with blank lines and stops at maxLength, counting separators. With
    /// maxLength 10 and a first text of 8 characters, the separator reaches 10, nothing more is
    /// appended, and the loop ends. The length reset trims a separator that overshoots the cap.
    /// </summary>
    private static string JoinText(IEnumerable<ProjectReferenceSlideText> texts, int maxLength)
    {
        var builder = new StringBuilder();
        foreach (var text in texts.Select(text => text.Text).Where(text => !string.IsNullOrWhiteSpace(text)))
        {
            if (builder.Length > 0)
            {
                builder.Append("\n\n");
            }

            builder.Append(text, 0, Math.Min(text.Length, Math.Max(0, maxLength - builder.Length)));
            if (builder.Length >= maxLength)
            {
                builder.Length = maxLength;
                break;
            }
        }

        return builder.ToString();
    }

    /// <summary>
    /// An empty label leaves the snippet on its own; otherwise the resource format combines the
    /// label and snippet.
    /// </summary>
    private static string FormatDetail(string label, string snippet)
    {
        if (string.IsNullOrEmpty(label))
        {
            return snippet;
        }

        return string.Format(
            CultureInfo.CurrentCulture,
            Resources.FindReferencesDetailFormat,
            label,
            snippet);
    }
}
