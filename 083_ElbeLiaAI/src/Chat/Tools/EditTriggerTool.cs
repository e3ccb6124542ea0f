/*
 * Exposes a chat tool that edits Storyline triggers on one slide or layer by running a jq query
 * over a JSON snapshot of that slide. GetJsonInput builds the snapshot, ParseJqQueryRoot requires
 * the query output to be an array of trigger updates, and FilterParsedUpdates drops no-op entries
 * and merges repeated modifies of one trigger. ApplyParsedUpdatesAsync then applies the survivors
 * on the main thread inside one batch, sending each to delete, create or modify. Every touched
 * trigger and trigger collection is added to the undo group before it changes. A failing update
 * adds a message to a failure list instead of stopping the rest, and the grouped result reports
 * counts, successes and failures.
 */
using TriggerToolResult = ElbeLia.AI.Chat.Tools.Triggers.Results.TriggerToolResult;
using TriggerUpdateModel = ElbeLia.AI.Chat.Tools.Triggers.Args.TriggerUpdateModel;
using TriggersToolGroupedResult = ElbeLia.AI.Chat.Tools.Triggers.Results.TriggersToolGroupedResult;
using ElbeLia.AI.Chat.Tools.Triggers;
using ElbeLia.AI.Chat.Tools.Triggers.Args;
using ElbeLia.AI.Chat.Tools.Triggers.Results;
using TriggerModel = ElbeLia.AI.Chat.ProjectModel.Triggers.TriggerModel;
using System.Linq;
using System;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.ProjectModel.Triggers;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.JQ;
using ElbeLia.AI.Utils;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;
using System.ComponentModel;
using System.Text.Json;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// The rules in this description match ApplySingleUpdate's routing: an entry without an id becomes
/// a create, and an entry with an id is a modify, or a delete when it is marked deleted.
/// </summary>
[Description("Creates, updates, or deletes Storyline triggers using a single jq query on the target SlideId (root slide or slide layer). Each call targets one SlideId only. Identify slides, shapes, layers, triggers, and scenes by exact id in jq output — never by timeline label or display name. For updates or deletes, include trigger 'id'. For new triggers, omit 'id' and include action, onStringEvent, and sourceId.")]
internal class EditTriggerTool : JqSlideToolBase<EditTriggerArgs, IReadOnlyList<TriggerUpdateModel>>, ISupportUndo
{
    /// <summary>
    /// Used only to open a batch update that wraps the application of all updates in one call.
    /// </summary>
    private readonly ITriggerOperations triggerOperations;

    public override ResponseType ResponseType => ResponseType.Update;

    string ISupportUndo.UndoActionName => Properties.Resources.EditTriggerToolUndoAction;

    public EditTriggerTool(ProjectModelHelper projectModelHelper,
                           JqEngine jqEngine,
                           Serilog.ILogger logger,
                           JoinableTaskFactory joinableTaskFactory,
                           ITriggerOperations triggerOperations)
        : base(projectModelHelper, jqEngine, logger, joinableTaskFactory)
    {
        this.triggerOperations = triggerOperations;
    }

    /// <summary>
    /// Applies every update in order, collects per-trigger results and failure messages, and then
    /// builds one grouped result from them.
    /// </summary>
    internal async Task<IToolResult> ApplyUpdatesAndReturnResultAsync(
        IReadOnlyList<TriggerUpdateModel> updates,
        ISlideBase slideBase,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        var results = new List<TriggerToolResult>();
        var failures = new List<string>();

        // Project model edits below run on the main thread, so the switch has to happen before the
        // batch is opened.
        await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
        // Both scopes wrap the whole loop, so all updates from one query form a single batch that
        // ends before the slide is marked dirty.
        using (IBatchUpdate batchUpdate = triggerOperations.BeginUpdate())
        using (BatchOperation operation = new BatchOperation("EditTriggerTool", slideBase.Project, true, nameof(ApplyUpdatesAndReturnResultAsync)))
        {
            foreach (TriggerUpdateModel update in updates)
            {
                // Failures are appended to the list rather than thrown, so a bad entry does not
                // stop the entries after it.
                ApplySingleUpdate(update, slideBase, undoGroup, results, failures);
            }
        }

        // The slide is marked dirty only when at least one update succeeded; a call where every
        // entry fails leaves it untouched.
        if (results.Count > 0)
        {
            slideBase.MakeDirty();
        }

        // Every result is a success, so this is the success count. For example, one create, two
        // modifies, one delete and one failure give totalCreated 1, totalModified 2, totalDeleted
        // 1, totalUpdated 4 and totalProcessed 5.
        int totalUpdated = results.Count;
        int totalCreated = results.Count(r => r.ResponseType == ResponseType.Generation);
        int totalDeleted = results.Count(r => r.IsDeletion);
        int totalModified = results.Count(r => r.ResponseType == ResponseType.Update && !r.IsDeletion);

        // The success flag is true when any update succeeded, even if others failed; the failure
        // messages travel in the summary object.
        return new TriggersToolGroupedResult(
            totalUpdated > 0,
            new
            {
                totalProcessed = totalUpdated + failures.Count,
                totalUpdated,
                totalModified,
                totalCreated,
                totalDeleted,
                totalFailed = failures.Count,
                failures
            },
            slideBase.UniqueKey,
            results);
    }

    protected override (IReadOnlyList<TriggerUpdateModel>? Parsed, IToolResult? Error) ParseJqQueryRoot(JsonElement? jqQueryRoot)
    {
        // Any output other than a JSON array is turned into an error result with this message.
        return TryDeserializeJqQueryRootAsArray<TriggerUpdateModel>(
            jqQueryRoot,
            "The jq query must output a JSON array.");
    }

    /// <summary>
    /// Keeps only updates that can change something, then merges multiple modifies for the same trigger.
    /// </summary>
    protected override IReadOnlyList<TriggerUpdateModel> FilterParsedUpdates(IReadOnlyList<TriggerUpdateModel>? parsed)
    {
        // A null or empty parse yields an empty list, so nothing is applied downstream.
        if (parsed is null || parsed.Count == 0)
        {
            return Array.Empty<TriggerUpdateModel>();
        }

        // Null entries and entries that report no applicable changes are discarded before merging.
        var applicable = parsed.Where(u => u is not null && u.HasApplicableChanges()).ToList();
        if (applicable.Count <= 1)
        {
            // With at most one entry there is nothing to merge, so the filtered list is returned
            // as is.
            return applicable;
        }

        // Merge multiple modify entries for the same trigger id so every builder
        // property is applied, not just the last entry. Create entries (no 'id')
        // are preserved as separate entries.
        var merged = new List<TriggerUpdateModel>(applicable.Count);
        // Ids are matched case-insensitively, so "T1" and "t1" count as the same trigger.
        var firstIndexById = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        foreach (TriggerUpdateModel update in applicable)
        {
            // Entries without an id are creates and are never merged, even if they are identical.
            if (string.IsNullOrEmpty(update.Id))
            {
                merged.Add(update);
                continue;
            }

            // A repeat id is folded into the entry at its first position via MergeWith, so [modify
            // A(x), create, modify a(y)] becomes [A merged with y, create], keeping
            // first-appearance order.
            if (firstIndexById.TryGetValue(update.Id!, out int existingIndex))
            {
                merged[existingIndex] = merged[existingIndex].MergeWith(update);
                continue;
            }

            firstIndexById[update.Id!] = merged.Count;
            merged.Add(update);
        }

        return merged;
    }

    protected override async Task<IToolResult> ApplyParsedUpdatesAsync(
        EditTriggerArgs args,
        ISlideBase slideBase,
        IReadOnlyList<TriggerUpdateModel> parsed,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        // Delegates directly; args is not used when applying.
        return await ApplyUpdatesAndReturnResultAsync(parsed, slideBase, undoGroup, cancellationToken)
            .ConfigureAwait(false);
    }

    protected override string GetJsonInput(ISlideBase slideBase)
    {
        // Flat list of every in-scope trigger, deduplicated, which jq queries can search by id.
        List<TriggerModel> triggers = BuildFlatTriggersForJqInput(slideBase);
        // Each shape in scope is listed with its states, animation targets and its own triggers,
        // so queries can find valid source ids and event targets.
        var shapes = SlideContextHelper.EnumerateConditionScopeShapes(slideBase)
            .Select(shape => new
            {
                shape.UniqueKey,
                shape.TypeName,
                shape.DisplayName,
                ShapeType = shape.GetType().Name,
                States = ShapeStateTriggerHelper.GetStateNames(shape),
                AnimationTargets = AnimationCompleteTriggerHelper.GetAnimationTargets(shape),
                Triggers = shape.Triggers.Select(trigger => new TriggerModel(trigger, shape.Slide)).ToArray()
            })
            .ToArray();

        ISlide rootSlide = slideBase.RootSlide;
        // A slide counts as a layer only when it has a root slide with a different key; for a root
        // slide isLayerSlide is false and parentSlideId equals its own id.
        bool isLayerSlide = rootSlide is not null
            && !slideBase.UniqueKey.Equals(rootSlide.UniqueKey, StringComparison.OrdinalIgnoreCase);
        string? parentSlideUniqueKey = rootSlide?.UniqueKey;
        string? parentSlideDisplayName = rootSlide?.DisplayName;

        IScenes? projectScenes = slideBase.Project?.Scenes;
        // A missing or empty scene collection becomes an empty array. Otherwise scenes are read by
        // index and boxed so both branches share one array type.
        var projectScenesInput = projectScenes is null || projectScenes.Count == 0
            ? Array.Empty<object>()
            : Enumerable.Range(0, projectScenes.Count)
                .Select(index =>
                {
                    IScene scene = projectScenes[index];
                    return (object)new
                    {
                        scene.UniqueKey,
                        scene.Name,
                        scene.DisplayName,
                        scene.Index
                    };
                })
                .ToArray();

        // These property names form the schema that jq queries are written against.
        return JsonHelper.SerializeToJson(new
        {
            slideBase = new
            {
                id = slideBase.UniqueKey,
                isLayerSlide,
                parentSlideId = parentSlideUniqueKey,
                parentSlideDisplayName
            },
            shapes,
            triggers,
            scenes = projectScenesInput,
            timelines = TimelineContextBuilder.Build(slideBase),
            mediaTargets = MediaTargetContextBuilder.Build(slideBase),
            playerButtonStates = ShapeStateTriggerHelper.GetPlayerButtonStateNames(),
            variables = VariableContextBuilder.Build(slideBase.Project, owningSlide: slideBase),
            resultsSlides = ResultsSlideContextBuilder.Build(slideBase.Project),
            interactionTargets = InteractionTargetContextBuilder.Build(slideBase),
            languages = LanguageContextBuilder.Build(slideBase.Project)
        });
    }

    private void ApplySingleUpdate(
        TriggerUpdateModel update,
        ISlideBase slideBase,
        IUndoGroup undoGroup,
        List<TriggerToolResult> results,
        List<string> failures)
    {
        // Deletion is checked first, so an entry marked deleted is never treated as a create even
        // when it has no id; ApplyDelete then rejects it.
        if (update.Deleted == true)
        {
            ApplyDelete(update, slideBase, undoGroup, results, failures);
            return;
        }

        if (string.IsNullOrEmpty(update.Id))
        {
            ApplyCreate(update, slideBase, undoGroup, results, failures);
            return;
        }

        ApplyModify(update, slideBase, undoGroup, results, failures);
    }

    private void ApplyDelete(
        TriggerUpdateModel update,
        ISlideBase slideBase,
        IUndoGroup undoGroup,
        List<TriggerToolResult> results,
        List<string> failures)
    {
        // Without an id there is no trigger to delete, so the entry fails.
        if (string.IsNullOrEmpty(update.Id))
        {
            failures.Add("Trigger delete updates must include id.");
            return;
        }

        // The lookup is scoped to slideBase; an id from another slide yields the helper's error
        // message.
        if (!ProjectModelHelper.TryGetTriggerOnSlide(update.Id!, slideBase, out ITriggerBase? target, out string? error))
        {
            failures.Add(error!);
            return;
        }

        // The title and description are read before deletion, while the trigger still exists.
        string panelTitle = Properties.Resources.EditTriggerToolDeletedTitle;
        string displayText = TriggerDisplayTextFormatter.FormatPanelDescriptionForGroupedResult(
            target?.Description ?? string.Empty);

        // The trigger and its nested collection are tracked before deletion so undo can restore
        // them.
        TrackTriggerForUndo(target!, undoGroup);
        ProjectModelHelper.DeleteTrigger(target!);
        AddSuccessResult(results, update.Id!, panelTitle, displayText, ResponseType.Update, isDeletion: true);
    }

    private void ApplyCreate(
        TriggerUpdateModel update,
        ISlideBase slideBase,
        IUndoGroup undoGroup,
        List<TriggerToolResult> results,
        List<string> failures)
    {
        // Create-specific validation runs before anything is added, so an invalid entry changes
        // nothing.
        if (!update.TryValidateForCreate(slideBase, ProjectModelHelper, out string? validationError))
        {
            failures.Add(validationError!);
            return;
        }

        // SourceId selects the slide or shape collection that receives the new trigger.
        if (!ProjectModelHelper.TryResolveTriggerCollection(slideBase, update.SourceId, out ITriggerCollection? triggers, out string? resolveError))
        {
            failures.Add(resolveError!);
            return;
        }

        // The receiving collection is tracked before the trigger is added so undo can remove the
        // addition.
        TrackTriggerCollection(triggers!, undoGroup);

        ITriggerBase created = ProjectModelHelper.CreateTrigger(triggers!);
        undoGroup.Add(created);

        // Properties come from the update converted to a trigger model and are set on the blank
        // trigger just created.
        if (!ProjectModelHelper.TrySetTriggerProperties(update.ToTriggerModel(), created, slideBase, out string? applyError))
        {
            // If properties cannot be set, the blank trigger is deleted again so no half-built
            // trigger remains, and only the failure is reported.
            ProjectModelHelper.DeleteTrigger(created);
            failures.Add(applyError!);
            return;
        }

        // A nested trigger collection can exist only once properties are set, so it is tracked at
        // this point.
        TrackTriggerCollection(created.ITrigger?.Triggers, undoGroup);

        var (title, description) = BuildSuccessResultText(created, Properties.Resources.EditTriggerToolCreatedTitle);
        // Creates are reported with ResponseType.Generation, which is how the grouped counts tell
        // them apart from modifies.
        AddSuccessResult(results, created.UniqueKey, title, description, ResponseType.Generation);
    }

    private void ApplyModify(
        TriggerUpdateModel update,
        ISlideBase slideBase,
        IUndoGroup undoGroup,
        List<TriggerToolResult> results,
        List<string> failures)
    {
        if (!ProjectModelHelper.TryGetTriggerOnSlide(update.Id!, slideBase, out ITriggerBase? target, out string? resolveError))
        {
            failures.Add(resolveError!);
            return;
        }

        // Validation runs after lookup because it checks the update against the existing trigger.
        if (!update.TryValidateForModify(slideBase, ProjectModelHelper, target, out string? validationError))
        {
            failures.Add(validationError!);
            return;
        }

        // Tracking happens before any change, so undo covers every step that follows.
        TrackTriggerForUndo(target!, undoGroup);

        // A non-empty SourceId means the trigger may move, so the target collection is resolved
        // and tracked before properties are set.
        if (!string.IsNullOrEmpty(update.SourceId))
        {
            if (!ProjectModelHelper.TryResolveTriggerCollection(slideBase, update.SourceId, out ITriggerCollection? triggerCollection, out string? collectionError))
            {
                failures.Add(collectionError!);
                return;
            }

            TrackTriggerCollection(triggerCollection!, undoGroup);
        }

        if (!ProjectModelHelper.TrySetTriggerProperties(update.ToTriggerModel(), target!, slideBase, out string? applyError))
        {
            // A failed set adds only the message; no success result is added for this trigger.
            failures.Add(applyError!);
            return;
        }

        // Setting properties can create or replace a nested collection, so it is tracked again
        // afterwards.
        TrackTriggerCollection(target!.ITrigger?.Triggers, undoGroup);

        var (title, description) = BuildSuccessResultText(target!, Properties.Resources.EditTriggerToolUpdatedTitle);
        AddSuccessResult(results, target!.UniqueKey, title, description, ResponseType.Update);
    }

    /// <summary>
    /// Records the trigger itself and, if present, its nested trigger collection.
    /// </summary>
    private static void TrackTriggerForUndo(ITriggerBase trigger, IUndoGroup undoGroup)
    {
        undoGroup.Add(trigger);
        TrackTriggerCollection(trigger.ITrigger?.Triggers, undoGroup);
    }

    private static void AddSuccessResult(
        List<TriggerToolResult> results,
        string triggerId,
        string title,
        string description,
        ResponseType responseType,
        bool isDeletion = false)
    {
        // The first argument is always true because only successes reach here; failures are kept
        // as plain strings.
        results.Add(new TriggerToolResult(true, triggerId, title, description, responseType, null, isDeletion));
    }

    private static void TrackTriggerCollection(ITriggerCollection? collection, IUndoGroup undoGroup)
    {
        if (collection is not null)
        {
            undoGroup.Add(collection);
        }
    }

    /// <summary>
    /// Title and description for a created or updated trigger.
    /// </summary>
    private static (string Title, string Description) BuildSuccessResultText(
        ITriggerBase trigger,
        string fallbackTitle)
    {
        // When the formatter gives no short title, the caller's resource title is used.
        string title = TriggerDisplayTextFormatter.GetShortTitle(trigger) ?? fallbackTitle;
        string description = TriggerDisplayTextFormatter.FormatPanelDescriptionForGroupedResult(
            trigger?.Description ?? string.Empty);
        return (title, description);
    }

    /// <summary>
    /// Flat trigger list for jq: the triggers of every slide in scope (parent + all layers)
    /// plus the triggers of every shape in scope, each paired with its host slide and
    /// deduplicated by id.
    /// </summary>
    internal static List<TriggerModel> BuildFlatTriggersForJqInput(ISlideBase slideBase)
    {
        List<TriggerModel> triggers = new List<TriggerModel>();

        // Slide triggers are added before shape triggers, so the later dedupe keeps the
        // slide-level entry when an id appears in both.
        foreach (ISlideBase scopeSlide in SlideContextHelper.EnumerateConditionScopeSlideBases(slideBase))
        {
            triggers.AddRange(scopeSlide.Triggers.Select(trigger =>
                new TriggerModel(trigger, GetTriggerSerializationSlide(trigger) ?? scopeSlide)));
        }

        foreach (IShape shape in SlideContextHelper.EnumerateConditionScopeShapes(slideBase))
        {
            // The host slide falls back from the trigger's own host to the shape's slide, then to
            // the slide being edited.
            triggers.AddRange(shape.Triggers.Select(trigger =>
                new TriggerModel(trigger, GetTriggerSerializationSlide(trigger) ?? shape.Slide ?? slideBase)));
        }

        return DedupeTriggersById(triggers);
    }

    private static ISlideBase? GetTriggerSerializationSlide(ITriggerBase trigger)
    {
        return SlideContextHelper.GetTriggerHostSlide(trigger);
    }

    /// <summary>
    /// Keeps the first trigger seen for each id, compared case-insensitively, and skips nulls.
    /// Triggers with an empty id are all kept. For example [A, a, ""] becomes [A, ""].
    /// </summary>
    private static List<TriggerModel> DedupeTriggersById(List<TriggerModel> triggers)
    {
        // Lists of zero or one entry are returned as given, without the null check.
        if (triggers.Count <= 1)
        {
            return triggers;
        }

        List<TriggerModel> result = new(triggers.Count);
        var seenIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (TriggerModel trigger in triggers)
        {
            if (trigger is null)
            {
                continue;
            }

            if (string.IsNullOrEmpty(trigger.Id) || seenIds.Add(trigger.Id))
            {
                result.Add(trigger);
            }
        }

        return result;
    }
}
