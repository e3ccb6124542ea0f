/*
 * Lets a jq query edit the triggers of one slide or slide layer. GetJsonInput serializes the
 * slide's shapes, triggers, scenes, variables and other targets as the query's input, and
 * ParseJqQueryRoot reads the query output as an array of trigger updates. FilterParsedUpdates
 * drops empty updates and folds repeated updates to the same trigger id into one.
 * ApplyUpdatesAndReturnResultAsync runs each update on the main thread inside one trigger-update
 * scope and batch operation, sending it to duplicate, delete, create or modify. It gathers
 * successes and failure messages into a grouped result, adding touched triggers, collections and
 * videos to the undo group as it goes.
 */
using TriggerModel = ElbeLia.AI.Chat.ProjectModel.Triggers.TriggerModel;
using System.ComponentModel;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.ProjectModel.Triggers;
using ElbeLia.AI.Chat.Tools.JQ;
using ElbeLia.AI.Chat.Tools.Triggers.Args;
using ElbeLia.AI.Chat.Tools.Triggers.Results;
using ElbeLia.AI.Properties;
using ElbeLia.AI.Utils;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Action = Zaldaren.Design.Triggers.Action;
// ReSharper disable RemoveDocCommentNode

namespace ElbeLia.AI.Chat.Tools.Triggers;

/// <summary>
/// The description sets the contract for the jq output: one SlideId per call and targeting by exact
/// id. Copies use id with duplicate:true or duplicateFromId, and new triggers omit id.
/// ApplySingleUpdate's routing follows the same split.
/// </summary>
[Description(
     "Creates, updates, duplicates, or deletes Storyline triggers using a single jq query on the target SlideId (root slide or slide layer). " +
     "Each call targets one SlideId only. " +
     "Identify slides, shapes, layers, triggers, and scenes by exact id in jq output — never by timeline label or display name. " +
     "For updates or deletes, include trigger 'id'. " +
     "For exact copies, use id with duplicate:true (or duplicateFromId). " +
     "For new triggers, omit 'id' and include action, onStringEvent, and sourceId."
    )]
internal class EditTriggerTool : JqSlideToolBase<EditTriggerToolArgs, IReadOnlyList<TriggerUpdateModel>>, ISupportUndo
{
    /// <summary>
    /// Used here only for the BeginUpdate scope that wraps the whole batch of updates.
    /// </summary>
    private readonly ITriggerOperations triggerOperations;
    /// <summary>
    /// May be null, in which case TrackTriggerChangedAnalytics reports nothing.
    /// </summary>
    private readonly IChatAnalyticsReporter analyticsReporter;

    /// <summary>
    /// The tool as a whole reports Update, while each created or duplicated trigger's own result is
    /// marked Generation.
    /// </summary>
    public override ResponseType ResponseType => ResponseType.Update;

    string ISupportUndo.UndoActionName => Resources.EditTriggerToolUndoAction;

    public EditTriggerTool(
        ProjectModelHelper projectModelHelper,
        JqEngine jqEngine,
        ILogger logger,
        JoinableTaskFactory joinableTaskFactory,
        ITriggerOperations triggerOperations,
        IChatAnalyticsReporter analyticsReporter)
        : base(
            projectModelHelper,
            jqEngine,
            logger,
            joinableTaskFactory)
    {
        this.triggerOperations = triggerOperations;
        this.analyticsReporter = analyticsReporter;
    }

    /// <summary>
    /// Applies trigger updates originating from the LLM tool call and builds a rich result.
    /// </summary>
    internal async Task<IToolResult> ApplyUpdatesAndReturnResultAsync(IReadOnlyList<TriggerUpdateModel> updates, ISlideBase slideBase, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        // Successes and failure messages are collected separately, so one failing update does not
        // stop the ones after it.
        var results = new List<TriggerToolResult>();
        var failures = new List<string>();

        // Every read and write of the slide and its triggers below happens after this switch to
        // the main thread.
        await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        // Both scopes cover the whole loop and are disposed in reverse order once all updates have
        // been tried, including when an exception escapes ApplySingleUpdate.
        using (triggerOperations.BeginUpdate())
        using (new BatchOperation(nameof(EditTriggerTool), slideBase.Project, true))
        {
            foreach (var update in updates)
            {
                ApplySingleUpdate(update, slideBase, undoGroup, results, failures);
            }
        }

        // The slide is marked dirty and its triggers re-notified only when at least one update
        // succeeded; a batch where every update failed leaves both untouched.
        if (results.Count > 0)
        {
            slideBase.MakeDirty(true);
            NotifySlideTriggersChanged(slideBase);
        }

        // Every success counts toward the total, deletions and creations included, so total and
        // changed always match. For example, one create, one duplicate, one delete and two edits
        // give total 5, created 2, deleted 1 and modified 2, because deletions carry
        // ResponseType.Update with IsDeletion set.
        var updatedCount = results.Count;
        var createdCount = results.Count(r => r.ResponseType == ResponseType.Generation);
        var deletedCount = results.Count(r => r.IsDeletion);
        var modifiedCount = results.Count(r => r.ResponseType == ResponseType.Update && !r.IsDeletion);
        TrackTriggerChangedAnalytics(results);
        // wasUpdated is false both when every update failed and when the filtered list was empty.
        var data = new
        {
            wasUpdated = updatedCount > 0,
            operations = new
            {
                total = updatedCount,
                changed = updatedCount,
                modified = modifiedCount,
                created = createdCount,
                deleted = deletedCount,
                errors = failures.Count,
                failures = failures
            }
        };

        return new TriggersToolGroupedResult(
            data.wasUpdated,
            data.operations,
            slideBase.UniqueKey,
            results);
    }

    /// <summary>
    /// Output that is not a JSON array yields the given message as the error, with no parsed value.
    /// </summary>
    protected override (IReadOnlyList<TriggerUpdateModel>? Parsed, IToolResult? Error) ParseJqQueryRoot(JsonElement? jqQueryRoot)
    {
        var tuple = TryDeserializeJqQueryRootAsArray<TriggerUpdateModel>(
            jqQueryRoot,
            "The jq query must output a JSON array.");
        return (tuple.Value, tuple.Error);
    }

    protected override IReadOnlyList<TriggerUpdateModel> FilterParsedUpdates(IReadOnlyList<TriggerUpdateModel> parsed)
    {
        // Null or empty input gives an empty list rather than null.
        if (parsed == null || parsed.Count == 0)
        {
            return Array.Empty<TriggerUpdateModel>();
        }

        // Null entries and updates that report no applicable changes are dropped. With zero or one
        // left there is nothing to merge.
        var filtered = parsed.Where(u => u != null && u.HasApplicableChanges()).ToList();
        if (filtered.Count <= 1)
        {
            return filtered;
        }

        // Updates that carry an id and are not duplicates are keyed by that id, ignoring case, and
        // deletes are keyed too. Later entries are folded into the first one with MergeWith. For
        // example, [A, create, a, B] becomes [A merged with a, create, B], so the merged entry
        // keeps the first one's position.
        var merged = new List<TriggerUpdateModel>(filtered.Count);
        var modifyIndexById = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        foreach (var update in filtered)
        {
            var isModifyById = !update.IsDuplicateOperation() && !string.IsNullOrEmpty(update.Id);
            if (!isModifyById)
            {
                merged.Add(update);
                continue;
            }

            if (modifyIndexById.TryGetValue(update.Id!, out var existingIndex))
            {
                merged[existingIndex] = merged[existingIndex].MergeWith(update);
                continue;
            }

            // The index is recorded before the Add, so it points at the entry about to be
            // appended.
            modifyIndexById[update.Id!] = merged.Count;
            merged.Add(update);
        }

        return merged;
    }

    protected override async Task<IToolResult> ApplyParsedUpdatesAsync(
        EditTriggerToolArgs args,
        ISlideBase slideBase,
        IReadOnlyList<TriggerUpdateModel> parsed,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        // The args are not used here; only the parsed updates and the slide drive the changes.
        return await ApplyUpdatesAndReturnResultAsync(parsed, slideBase, undoGroup, cancellationToken).ConfigureAwait(false);
    }

    protected override string GetJsonInput(ISlideBase slideBase)
    {
        // A flat list of every trigger reachable from this slide, handed to the query as the
        // top-level triggers array.
        var flatTriggers = BuildFlatTriggersForJqInput(slideBase);

        // Each shape in the condition scope is listed with its state names, animation targets and
        // its own triggers, each wrapped against the shape's slide.
        var visualShapes = SlideContextHelper.EnumerateConditionScopeShapes(slideBase)
            .Select(shape => new
            {
                id = shape.UniqueKey,
                type = shape.TypeName,
                name = shape.DisplayName,
                typeName = shape.GetType().Name,
                playerButtonStates = ShapeStateTriggerHelper.GetStateNames(shape),
                animationTargets = AnimationCompleteTriggerHelper.GetAnimationTargets(shape),
                triggers = shape.Triggers.Select(trigger => new TriggerModel(trigger, shape.Slide)).ToArray()
            })
            .ToArray();

        var rootSlide = slideBase.RootSlide;

        var slideKind = ProjectModelHelper.GetSlideKind(slideBase);
        // A slide with no project, or a project with no scenes, gives an empty scenes array. Each
        // scene's index comes from scene.Index, not from its position in the list.
        var scenesCollection = slideBase.Project?.Scenes;
        IReadOnlyList<IScene> projectScenesSnapshot = scenesCollection != null
            ? scenesCollection.AsReadOnly()
            : null;
        var projectScenes = projectScenesSnapshot == null || projectScenesSnapshot.Count == 0
            ? Array.Empty<object>()
            : Enumerable.Range(0, projectScenesSnapshot.Count)
                .Select(index =>
                {
                    var scene = projectScenesSnapshot[index];
                    return new
                    {
                        id = scene.UniqueKey,
                        name = scene.Name,
                        displayName = scene.DisplayName,
                        index = scene.Index
                    };
                })
                .ToArray();

        // These property names are the fields the jq query reads, so renaming any of them changes
        // what queries must reference.
        var input = new
        {
            currentSlide = new
            {
                id = slideBase.UniqueKey,
                kind = slideKind,
                rootSlideId = rootSlide?.UniqueKey,
                rootSlideDisplayName = rootSlide?.DisplayName
            },
            shapes = visualShapes,
            triggers = flatTriggers,
            scenes = projectScenes,
            timelineTargets = TimelineContextBuilder.Build(slideBase),
            slideLayers = SlideLayerContextBuilder.Build(slideBase),
            mediaTargets = MediaTargetContextBuilder.Build(slideBase),
            playerButtonStates = ShapeStateTriggerHelper.GetPlayerButtonStateNames(),
            variables = VariableContextBuilder.Build(
                slideBase.Project,
                slideBase,
                includeBuiltInVariables: true),
            resultsSlides = ResultsSlideContextBuilder.Build(slideBase.Project),
            interactionTargets = InteractionTargetContextBuilder.Build(slideBase),
            languages = LanguageContextBuilder.Build(slideBase.Project)
        };

        return JsonHelper.SerializeToJson(input);
    }

    /// <summary>
    /// Order matters here. The duplicate check comes first, so an update marked both duplicate and
    /// deleted is duplicated. Deleted comes before the id check, so a delete without id reaches
    /// ApplyDelete's explicit error instead of being treated as a create.
    /// </summary>
    private void ApplySingleUpdate(TriggerUpdateModel update, ISlideBase slideBase, IUndoGroup undoGroup, List<TriggerToolResult> results, List<string> failures)
    {
        if (update.IsDuplicateOperation())
        {
            ApplyDuplicate(update, slideBase, undoGroup, results, failures);
            return;
        }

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

    private void ApplyDelete(TriggerUpdateModel update, ISlideBase slideBase, IUndoGroup undoGroup, List<TriggerToolResult> results, List<string> failures)
    {
        // Reached only by an update with Deleted set and no id.
        if (string.IsNullOrEmpty(update.Id))
        {
            failures.Add("Trigger delete updates must include id.");
            return;
        }

        // The lookup is limited to this slide, so an id from another slide fails with the helper's
        // error message.
        if (!ProjectModelHelper.TryGetTriggerOnSlide(update.Id, slideBase, out var trigger, out var error))
        {
            failures.Add(error);
            return;
        }

        // The title, description and analytics are all taken from the trigger before DeleteTrigger
        // runs.
        var title = Resources.EditTriggerToolDeletedTitle;
        var description = TriggerDisplayTextFormatter.FormatPanelDescriptionForGroupedResult(trigger?.Description ?? string.Empty);
        var analytics = new TriggerChangeAnalytics(
            "deleted",
            GetTriggerActionName(trigger),
            trigger?.Data?.OnStringEvent);
        // The trigger and its host collection join the undo group before deletion, so undo can
        // restore it.
        TrackTriggerForUndo(trigger, undoGroup);
        ProjectModelHelper.DeleteTrigger(trigger);
        // The result uses the id from the update, since the trigger itself has been deleted.
        AddSuccessResult(results, update.Id, title, description, ResponseType.Update, isDeletion: true, analytics);
    }

    private void ApplyDuplicate(TriggerUpdateModel update, ISlideBase slideBase, IUndoGroup undoGroup, List<TriggerToolResult> results, List<string> failures)
    {
        if (!update.TryValidateForDuplicate(out var validationError))
        {
            failures.Add(validationError);
            return;
        }

        var sourceId = update.GetDuplicateSourceId();
        if (!ProjectModelHelper.TryGetTriggerOnSlide(sourceId, slideBase, out var trigger, out validationError))
        {
            failures.Add(validationError);
            return;
        }

        // The host collection is the trigger's owner when that is a collection, otherwise the
        // trigger collection of its ITrigger. The copy is added there, next to its source.
        var triggers = trigger.Owner as ITriggerCollection ?? trigger.ITrigger?.Triggers;
        if (triggers == null)
        {
            failures.Add("Unable to duplicate the trigger because its host trigger collection was not found.");
            return;
        }

        // The collection joins the undo group before the Add changes it.
        TrackTriggerCollection(triggers, undoGroup);

        // PrepareForCopy runs on the source before Clone, and the clone is added to the undo group
        // only after it is in the collection.
        trigger.PrepareForCopy();
        var copy = (ITriggerBase)trigger.Clone();
        triggers.Add(copy);
        undoGroup.Add(copy);

        // When the copy records a copied ITrigger guid and the host has a non-empty guid, the
        // collection's ReplaceGuid is called with the old guid, the host's guid and the copy's
        // guid. Otherwise no remapping happens.
        var guid = triggers.ITrigger?.Guid ?? Guid.Empty;
        if (copy.CopiedITriggerGuid != Guid.Empty && guid != Guid.Empty)
        {
            triggers.ReplaceGuid(copy.CopiedITriggerGuid, guid, copy.Guid);
        }

        TrackTriggerCollection(copy.ITrigger?.Triggers, undoGroup);

        // GetShortTitle may return null, in which case the created-title resource is used.
        var (title, description) = BuildSuccessResultText(copy, Resources.EditTriggerToolCreatedTitle);
        AddSuccessResult(results, copy.UniqueKey, title, description, ResponseType.Generation,
            analytics: new TriggerChangeAnalytics("created", GetTriggerActionName(copy), copy.Data?.OnStringEvent));
    }

    private void ApplyCreate(TriggerUpdateModel update, ISlideBase slideBase, IUndoGroup undoGroup, List<TriggerToolResult> results, List<string> failures)
    {
        // Validation needs the slide and helper, so a create that fails here touches nothing.
        if (!update.TryValidateForCreate(slideBase, ProjectModelHelper, out var validationError))
        {
            failures.Add(validationError);
            return;
        }

        // SourceId picks the collection that will host the new trigger.
        if (!ProjectModelHelper.TryResolveTriggerCollection(slideBase, update.SourceId!, out var triggers, out validationError))
        {
            failures.Add(validationError);
            return;
        }

        TrackTriggerCollection(triggers, undoGroup);

        // The new trigger joins the undo group right after creation, before its properties are
        // set.
        var trigger = ProjectModelHelper.CreateTrigger(triggers);
        undoGroup.Add(trigger);

        // If setting the properties fails, the just-created trigger is deleted again and only the
        // failure message is recorded, so no half-set trigger stays in the collection.
        if (!ProjectModelHelper.TrySetTriggerProperties(update.ToTriggerModel(), trigger, slideBase, out validationError))
        {
            ProjectModelHelper.DeleteTrigger(trigger);
            failures.Add(validationError);
            return;
        }

        // Read after the properties are set, so the collection tracked is the one the trigger is
        // in now.
        TrackTriggerCollection(trigger.ITrigger?.Triggers, undoGroup);
        TryApplySetTargetWhenTriggered(update, trigger, slideBase, undoGroup);

        var (title, description) = BuildSuccessResultText(trigger, Resources.EditTriggerToolCreatedTitle);
        AddSuccessResult(results, trigger.UniqueKey, title, description, ResponseType.Generation,
            analytics: new TriggerChangeAnalytics("created", GetTriggerActionName(trigger), trigger.Data?.OnStringEvent));
    }

    private void ApplyModify(TriggerUpdateModel update, ISlideBase slideBase, IUndoGroup undoGroup, List<TriggerToolResult> results, List<string> failures)
    {
        // The id is non-empty here because ApplySingleUpdate routes empty ids to ApplyCreate.
        if (!ProjectModelHelper.TryGetTriggerOnSlide(update.Id!, slideBase, out var trigger, out var error))
        {
            failures.Add(error);
            return;
        }

        if (!update.TryValidateForModify(slideBase, ProjectModelHelper, trigger, out error))
        {
            failures.Add(error);
            return;
        }

        // The trigger and its current collection join the undo group before any property changes.
        TrackTriggerForUndo(trigger, undoGroup);

        // When the update names a SourceId, that collection is resolved and tracked too. If it
        // cannot be resolved, the update fails before the trigger's properties change.
        if (!string.IsNullOrEmpty(update.SourceId))
        {
            if (!ProjectModelHelper.TryResolveTriggerCollection(slideBase, update.SourceId!, out var collection, out error))
            {
                failures.Add(error);
                return;
            }

            TrackTriggerCollection(collection, undoGroup);
        }

        // A failure here records only the message; the trigger was already added to the undo group
        // above.
        if (!ProjectModelHelper.TrySetTriggerProperties(update.ToTriggerModel(), trigger, slideBase, out error))
        {
            failures.Add(error);
            return;
        }

        // Read again after the properties are set, so the collection the trigger now belongs to is
        // also covered by undo.
        TrackTriggerCollection(trigger.ITrigger?.Triggers, undoGroup);
        TryApplySetTargetWhenTriggered(update, trigger, slideBase, undoGroup);

        var (title, description) = BuildSuccessResultText(trigger, Resources.EditTriggerToolUpdatedTitle);
        AddSuccessResult(results, trigger.UniqueKey, title, description, ResponseType.Update,
            analytics: new TriggerChangeAnalytics("updated", GetTriggerActionName(trigger), trigger.Data?.OnStringEvent));
    }

    /// <summary>
    /// Each successful result with a non-empty change type is reported once. Results without
    /// analytics are skipped.
    /// </summary>
    private void TrackTriggerChangedAnalytics(IReadOnlyList<TriggerToolResult> results)
    {
        if (analyticsReporter == null || results == null || results.Count == 0)
        {
            return;
        }

        foreach (var result in results)
        {
            var analytics = result.Analytics;
            if (!result.IsSuccess || analytics == null || string.IsNullOrEmpty(analytics.ChangeType))
            {
                continue;
            }

            analyticsReporter.TrackTriggerChanged(
                analytics.ChangeType!,
                analytics.TriggerAction,
                analytics.TriggerEvent);
        }
    }

    /// <summary>
    /// Gives the Action enum name of the trigger's action, or null when the trigger or its Data is
    /// null, or when the value has no name.
    /// </summary>
    private static string GetTriggerActionName(ITriggerBase trigger)
    {
        if (trigger?.Data == null)
        {
            return null;
        }

        return Enum.GetName(typeof(Action), trigger.Data.Action);
    }

    /// <summary>
    /// Applies only when the update asks for it, the trigger has Data and the slide is set.
    /// </summary>
    private static void TryApplySetTargetWhenTriggered(TriggerUpdateModel update, ITriggerBase trigger, ISlideBase slideBase, IUndoGroup undoGroup)
    {
        if (update.SetTargetWhenTriggered != true ||
            trigger?.Data == null ||
            slideBase == null)
        {
            return;
        }

        // The update's action wins, and the trigger's current action is used only when the update
        // leaves it out. Only playMedia with a non-empty video guid goes on.
        var action = update.Action ?? trigger.Data.Action;
        if (action != Action.playMedia || trigger.Data.PlayVideoGuid == Guid.Empty)
        {
            return;
        }

        // A missing video, or one already set to play from a trigger, is left alone, so nothing is
        // added to undo.
        var video = FindVideoShapeInScope(slideBase, trigger.Data.PlayVideoGuid);
        if (video == null || video.Play == PlayMovie.FromTrigger)
        {
            return;
        }

        // The video joins the undo group before its Play mode changes, and the static notification
        // runs after the change.
        undoGroup?.Add(video);
        video.Play = PlayMovie.FromTrigger;
        Zaldaren.Design.Commands.Command.NotifyShapeAnimationChanged();
    }

    /// <summary>
    /// Searches the condition-scope slides in order and returns the first video shape with that
    /// guid.
    /// </summary>
    private static IVideoShape FindVideoShapeInScope(ISlideBase slideBase, Guid videoGuid)
    {
        if (slideBase == null || videoGuid == Guid.Empty)
        {
            return null;
        }

        var foundSlide = false;
        foreach (var slide in SlideContextHelper.EnumerateConditionScopeSlideBases(slideBase))
        {
            foundSlide = true;
            if (slide.GetShape(videoGuid) is IVideoShape shape)
            {
                return shape;
            }
        }

        // The slide itself is searched only when the scope yields no slides at all. A scope that
        // has slides but none holding the video returns null.
        if (!foundSlide)
        {
            return slideBase.GetShape(videoGuid) as IVideoShape;
        }

        return null;
    }

    /// <summary>
    /// Raises a triggers-changed event on every shape in the condition scope and calls Change(true)
    /// on every scope slide that is an ITrigger.
    /// </summary>
    private static void NotifySlideTriggersChanged(ISlideBase slideBase)
    {
        if (slideBase == null)
        {
            return;
        }

        var notifiedScope = false;

        foreach (var shape in SlideContextHelper.EnumerateConditionScopeShapes(slideBase))
        {
            shape.OnSlideTriggersChanged(EventArgs.Empty);
            notifiedScope = true;
        }

        foreach (var slide in SlideContextHelper.EnumerateConditionScopeSlideBases(slideBase))
        {
            notifiedScope = true;
            if (slide is ITrigger trigger)
            {
                trigger.Change(true);
            }
        }

        // Only when the scope yields neither shapes nor slides does it fall back to notifying this
        // slide alone.
        if (!notifiedScope)
        {
            NotifySingleSlideTriggersChanged(slideBase);
        }
    }

    /// <summary>
    /// Notifies each of the slide's own shapes, then the slide itself if it is an ITrigger.
    /// </summary>
    private static void NotifySingleSlideTriggersChanged(ISlideBase slideBase)
    {
        if (slideBase == null)
        {
            return;
        }

        if (slideBase.Shapes != null)
        {
            foreach (var shape in slideBase.Shapes)
            {
                shape.OnSlideTriggersChanged(EventArgs.Empty);
            }
        }

        if (slideBase is ITrigger trigger)
        {
            trigger.Change(true);
        }
    }

    /// <summary>
    /// Adds the trigger and then its host collection, when there is one, to the undo group.
    /// </summary>
    private static void TrackTriggerForUndo(ITriggerBase trigger, IUndoGroup undoGroup)
    {
        undoGroup.Add(trigger);
        TrackTriggerCollection(trigger.ITrigger?.Triggers, undoGroup);
    }

    /// <summary>
    /// Every entry built here is a success with no error message. Failures go only to the separate
    /// string list.
    /// </summary>
    private static void AddSuccessResult(
        List<TriggerToolResult> results,
        string triggerId,
        string title,
        string description,
        ResponseType responseType,
        bool isDeletion = false,
        TriggerChangeAnalytics analytics = null)
    {
        results.Add(new TriggerToolResult(
            true,
            triggerId,
            title,
            description,
            responseType,
            errorMessage: null,
            isDeletion: isDeletion,
            analytics: analytics));
    }

    /// <summary>
    /// A null collection is skipped, so callers can pass trigger.ITrigger?.Triggers directly.
    /// </summary>
    private static void TrackTriggerCollection(ITriggerCollection collection, IUndoGroup undoGroup)
    {
        if (collection != null)
        {
            undoGroup.Add(collection);
        }
    }

    /// <summary>
    /// The title falls back to the given resource when the formatter returns null. A null trigger
    /// gives an empty description.
    /// </summary>
    private static (string Title, string Description) BuildSuccessResultText(ITriggerBase trigger, string fallbackTitle)
    {
        var title = TriggerDisplayTextFormatter.GetShortTitle(trigger, false, true) ?? fallbackTitle;
        var description = TriggerDisplayTextFormatter.FormatPanelDescriptionForGroupedResult(trigger?.Description ?? string.Empty);
        return (title, description);
    }

    /// <summary>
    /// Internal and static so the trigger list can be built without a tool instance; it only passes
    /// through to TriggerFlatListBuilder.
    /// </summary>
    internal static List<TriggerModel> BuildFlatTriggersForJqInput(ISlideBase slideBase)
    {
        return TriggerFlatListBuilder.Build(slideBase);
    }
}
