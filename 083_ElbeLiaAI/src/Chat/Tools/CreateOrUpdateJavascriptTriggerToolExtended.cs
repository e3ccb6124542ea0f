/*
 * Validates a request to create or update a trigger whose action opens a JavaScript window on a
 * slide. It then reuses the matching trigger already on the slide, puts back a trigger held by an
 * earlier streaming block, or creates a new one, recording each touched trigger and collection in
 * the caller's undo group. Field updates, the trigger source, project notification and result
 * building all run inside one triggerOperations update scope. The result view model is the block
 * streamed for the tool call, or one built by the factory, and it gets preview, restore, inspect
 * and copy commands. A throttled view-changed subscription keeps every block's preview flag
 * current until Dispose ends it.
 */
using Zaldaren.Reactive;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Triggers;
using ElbeLia.AI.Chat.Tools.Triggers.Results;
using Zaldaren;
using Autofac;
using global::Zaldaren.Collections;
using global::Zaldaren.Design;
using global::Zaldaren.Design.Ai;
using global::Zaldaren.Design.Triggers;
using global::Zaldaren.Design.UI;
using global::Zaldaren.Enums;
using global::Zaldaren.Reactive;
using global::ElbeLia.AI.Analytics;
using global::ElbeLia.AI.Chat.Agents;
using global::ElbeLia.AI.Chat.ProjectModel;
using global::ElbeLia.AI.Chat.ProjectModel.Triggers;
using global::ElbeLia.AI.Chat.Tools.Args;
using global::ElbeLia.AI.Chat.Tools.ToolResults;
using global::ElbeLia.AI.Chat.UI.ViewModel;
using global::ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using global::ElbeLia.AI.Utils;
using global::Zaldaren.Undo;
using global::Zaldaren.Windows.Forms;
using global::Zaldaren.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;

namespace ElbeLia.AI.Chat.Tools;

using Action = global::Zaldaren.Design.Triggers.Action;
using Resources = global::ElbeLia.AI.Properties.Resources;

[Description($"Creates or updates an execute-javascript trigger. Requires {nameof(CreateOrUpdateJavascriptTriggerArgsExtended.SlideId)}. Use exact object IDs from slide JSON.")]
internal sealed class CreateOrUpdateJavascriptTriggerToolExtended
    : SyncToolBase<CreateOrUpdateJavascriptTriggerArgsExtended>, ISupportUndo, IStreamingTool, IDisposable, IToolBeginsOnMainThread
{
    /// <summary>
    /// Passed to previewHelper.Preview with the base class's task type and resource type, so
    /// previews started here are reported as this kind of content.
    /// </summary>
    private const string ContentType = "javascript_trigger";

    /// <summary>
    /// The ordinal comparer makes the check case-sensitive after trimming, so "onstart" is rejected
    /// while " OnStart " passes.
    /// </summary>
    private static readonly HashSet<string> SupportedTriggerEvents = new(StringComparer.Ordinal)
    {
        "OnStart",
        "OnEnd",
        "OnClick",
        "OnDoubleClick",
        "OnRightClick",
        "OnClicksOutSide",
        "OnKeyPress",
        "OnStateChange",
        "OnTimelineEvent",
        "OnMouseHover"
    };

    private bool disposed;
    /// <summary>
    /// Activates the result block after a successful call and after a restore, and is reset
    /// together with the streaming block service.
    /// </summary>
    private readonly JavascriptTriggerActiveBlockCoordinator activeBlockCoordinator;
    private readonly ITriggerWizardLauncher triggerWizardLauncher;
    private readonly IChatAnalyticsReporter analyticsReporter;
    /// <summary>
    /// Held only so that Dispose can end the view-changed subscription.
    /// </summary>
    private readonly IDisposable viewChangedSubscription;
    private readonly IStorylineContext storylineContext;
    private readonly ProjectModelHelper projectModelHelper;
    private readonly PreviewHelper previewHelper;
    private readonly ToolViewModelFactory toolViewModelFactory;
    private readonly JavaScriptTriggerToolViewModelService streamingBlockService;
    private readonly ITriggerOperations triggerOperations;

    public override ResponseType ResponseType => ResponseType.Generation;

    string ISupportUndo.UndoActionName => global::ElbeLia.AI.Properties.Resources.JsTriggerToolUndoAction;

    /// <summary>
    /// Decides both the initial IsPreviewActive of results and whether a preview is started right
    /// after a change.
    /// </summary>
    private bool InPreview => previewHelper.InPreview;

    public CreateOrUpdateJavascriptTriggerToolExtended(
        ITriggerWizardLauncher triggerWizardLauncher,
        IStorylineContext storylineContext,
        IChatAnalyticsReporter analyticsReporter,
        ProjectModelHelper projectModelHelper,
        PreviewHelper previewHelper,
        ToolViewModelFactory toolViewModelFactory,
        JavaScriptTriggerToolViewModelService streamingBlockService,
        ITriggerOperations triggerOperations,
        JavascriptTriggerActiveBlockCoordinator activeBlockCoordinator)
    {
        this.triggerWizardLauncher = triggerWizardLauncher;
        this.storylineContext = storylineContext;
        this.analyticsReporter = analyticsReporter;
        this.projectModelHelper = projectModelHelper;
        this.previewHelper = previewHelper;
        this.toolViewModelFactory = toolViewModelFactory;
        this.streamingBlockService = streamingBlockService;
        this.triggerOperations = triggerOperations;
        this.activeBlockCoordinator = activeBlockCoordinator;

        // Throttle passes on only the last ViewChanged message of a burst, once 200 ms pass with
        // no newer one, so rapid view switches cause a single refresh of the blocks.
        viewChangedSubscription = ApplicationDispatcher.Messages
            .Observe(typeof(Windows.Forms.Forms.MainFormBase.Messages.ViewChanged))
            .Throttle(TimeSpan.FromMilliseconds(200))
            .ObserveOnCurrentScheduler()
            .Subscribe(_ => ViewChanged());
    }

    public void Dispose()
    {
        // Repeated Dispose calls return here, so the subscription is disposed at most once.
        if (disposed)
        {
            return;
        }

        disposed = true;
        viewChangedSubscription?.Dispose();
    }

    /// <summary>
    /// Placeholder shown while the call is still streaming: empty script and message, marked
    /// successful. The title is the animation title when the agent name equals the JsAnimator id in
    /// any letter case, and the interaction title otherwise.
    /// </summary>
    public IToolResult GetStreamingResult(string id, Agents.Agent currentAgent)
    {
        return new JavaScriptTriggerToolResult
        {
            Id = id,
            Title = string.Equals(KnownAgent.JsAnimator.GetIdAttribute(), currentAgent.Name, StringComparison.InvariantCultureIgnoreCase) ? Resources.JavaScriptAnimationTitle : Resources.JavaScriptInteractionTitle,
            ActionName = Resources.WritingJavaScript,
            JavaScript = string.Empty,
            Message = string.Empty,
            IsPreviewActive = InPreview,
            IsSuccessful = true,
            ToolResponse = null
        };
    }

    public override void Reset()
    {
        // Clears the streamed blocks and the coordinator's state together, so neither keeps blocks
        // the other no longer knows.
        streamingBlockService.Reset();
        activeBlockCoordinator.Reset();
    }

    protected override IToolResult Execute(string toolCallId, CreateOrUpdateJavascriptTriggerArgsExtended args, IUndoGroup undoGroup)
    {
        // The null-conditional makes a null args object fail with the same message as a blank
        // slide id, before any lookup.
        if (string.IsNullOrWhiteSpace(args?.SlideId))
            return FailureWithStreamingCleanup(toolCallId, "Invalid slide Id");

        ISlideBase slide = projectModelHelper.GetSlideBaseFromId(args.SlideId);

        if (slide is null)
        {
            return FailureWithStreamingCleanup(toolCallId, "Invalid slide. Please update the request and try again");
        }

        // A blank event defaults to OnStart. Other values are trimmed, but the error message
        // quotes the untrimmed input.
        string triggerEvent = string.IsNullOrWhiteSpace(args.Event) ? "OnStart" : args.Event.Trim();
        if (!SupportedTriggerEvents.Contains(triggerEvent))
        {
            return FailureWithStreamingCleanup(
                toolCallId,
                $"Invalid Event '{args.Event}'. Supported values are OnStart, OnEnd, OnClick, OnDoubleClick, OnRightClick, OnClicksOutSide, OnKeyPress, OnStateChange, OnTimelineEvent, and OnMouseHover.");
        }

        // Writing the trimmed value back means the later comparisons such as args.Event ==
        // "OnStateChange", UpdateTrigger and the restore command all see the normalized event.
        args.Event = triggerEvent;

        ITriggerCollection triggers = slide.Triggers;

        // Do we update an existing trigger?
        bool triggerCreated = false;

        ITriggerBase trigger = null;
        if (!string.IsNullOrEmpty(args.Id))
        {
            trigger = projectModelHelper.GetTriggerFromId(args.Id, slide);

            // A trigger found under this id whose action is not OpenJavaScriptWindow is treated as
            // not found, so this tool never edits other kinds of trigger by id.
            if (trigger?.Data.Action != Action.OpenJavaScriptWindow)
            {
                trigger = null;
            }

            if (trigger is null)
            {
                // Fallback for a trigger that is no longer on the slide: the newest streamed block
                // on the same slide whose trigger has this unique key supplies it.
                var block = streamingBlockService.GetAllBlocks().LastOrDefault(b => b.SlideId == args.SlideId && ((ICollectionItem)b.Trigger)?.UniqueKey == args.Id);
                trigger = block?.Trigger;
                if (trigger is not null)
                {
                    // The slide's collection is recorded before RestoreTrigger adds the trigger
                    // back, so that re-add can be undone.
                    undoGroup.Add(triggers);
                }

                // A false result, meaning the trigger could not be added back to its slide, fails
                // the call.
                if (trigger is not null && RestoreTrigger(block) == false)
                {
                    return FailureWithStreamingCleanup(
                        toolCallId,
                        $"You provided invalid arguments, you provided the trigger ID {args.Id} however the slide {args.SlideId} does not contain that trigger. Please update the request and try again");
                }
            }
        }

        // State-change triggers need a state name and at least one watch source. stateInclude and
        // statesAreNot are parsed here only to reject bad text; UpdateTrigger parses them again to
        // apply them.
        if (args.Event == "OnStateChange")
        {
            if (string.IsNullOrEmpty(args.StateName))
            {
                return FailureWithStreamingCleanup(
                    toolCallId,
                    "When event is OnStateChange, stateName is required (e.g. 'Normal', 'Hidden', 'Visited', or a custom state name).");
            }

            string[] stateObjectIds = args.StateObjectIds;
            bool hasStateWatchSource =
                (stateObjectIds?.Any(id => !string.IsNullOrWhiteSpace(id)) == true) || !string.IsNullOrEmpty(args.TriggerSourceId);
            if (!hasStateWatchSource)
            {
                return FailureWithStreamingCleanup(
                    toolCallId,
                    "When event is OnStateChange, stateObjectIds or triggerSourceId is required to specify which shape(s) to watch for state changes.");
            }

            if (!string.IsNullOrWhiteSpace(args.StateInclude) &&
                !StateChangeTriggerHelper.TryParseStateInclude(args.StateInclude.Trim(), out _))
            {
                return FailureWithStreamingCleanup(
                    toolCallId,
                    $"Invalid stateInclude '{args.StateInclude}'. Use includeAll, includeAnyOf, or includeNoneOf (aliases: all, any, none).");
            }

            if (!string.IsNullOrWhiteSpace(args.StatesAreNot) &&
                !StateChangeTriggerHelper.TryParseStatesAreNot(args.StatesAreNot.Trim(), out _))
            {
                return FailureWithStreamingCleanup(
                    toolCallId,
                    $"Invalid statesAreNot '{args.StatesAreNot}'. Use IsAre or IsAreNot (aliases: are, is, not).");
            }
        }

        // A new trigger gets its action, event and a fresh preview id before it is added, and the
        // collection goes into the undo group first so the insertion can be undone.
        if (trigger is null)
        {
            triggerCreated = true;

            trigger = TriggerBaseCreator.Create();
            trigger.Data.Action = Action.OpenJavaScriptWindow;
            trigger.Data.OnStringEvent = args.Event;
            trigger.PreviewId = CommonUtils.GetUniqueKey(Guid.NewGuid());
            undoGroup.Add(triggers);

            // Add Trigger 
            triggers.Add(trigger);
        }
        
        // The update scope covers the field changes, source change, notification, preview and
        // result building, and is disposed on every return from this block.
        using (triggerOperations.BeginUpdate())
        {
            // update trigger
            UpdateTrigger(trigger, args, undoGroup);

            // For a new trigger the slide's collection is already in the undo group, so
            // ApplyTriggerSource skips it; otherwise null lets every collection the trigger leaves
            // be recorded.
            ITriggerCollection alreadyTracked = triggerCreated ? triggers : null;
            ApplyTriggerSource(trigger, args, undoGroup, alreadyTracked);

            storylineContext.Project.NotifyTriggerChanged(trigger);

            // Replaced on every call, so it holds the script of the latest call only.
            trigger.GenerationData = new AiTriggerGenerationData(args.JavaScript);

            if (InPreview)
            {
                Preview(args.SlideId);
            }

            return GetToolResult(toolCallId, trigger, triggerCreated, args, undoGroup);
        }
    }

    /// <summary>
    /// Activates the streaming block of this tool call, if there is one, and hides its tool view
    /// before returning a failure result.
    /// </summary>
    private IToolResult FailureWithStreamingCleanup(string toolCallId, string message)
    {
        var block = streamingBlockService.GetBlock(toolCallId);

        if (block is not null)
        {
            block.Activate();
            block.DisplayToolView = false;
        }

        return ToolResult.Failure(message);
    }
    
    /// <summary>
    /// Returns an empty string when the slide is unknown; used only for the preview tooltip.
    /// </summary>
    private string GetRootSlideName(string id)
    {
        var slide = projectModelHelper.GetSlideBaseFromId(id);
        return slide?.RootSlide.DisplayName ?? string.Empty;
    }

    /// <summary>
    /// Returns true only when it actually added the block's trigger to its slide's collection. A
    /// missing trigger, an unknown slide or a collection that already contains it all return false.
    /// </summary>
    private bool RestoreTrigger(JavaScriptTriggerToolViewModel block)
    {
        if (block?.Trigger is not null)
        {
            var slide = projectModelHelper.GetSlideBaseFromId(block?.SlideId);
            if (slide is not null)
            {
                if (!slide.Triggers.Contains(block.Trigger))
                {
                    slide.Triggers.Add(block.Trigger);
                    return true;
                }
            }
        }
        return false;
    }

    private void ApplyTriggerSource(
        ITriggerBase trigger,
        CreateOrUpdateJavascriptTriggerArgsExtended args,
        IUndoGroup undoGroup,
        ITriggerCollection alreadyTracked = null)
    {
        // Callback handed to SetTriggerSourceExtended. It records a collection in the undo group
        // unless it is null or, by reference, the collection the caller already recorded.
        void TrackOldCollection(ITriggerCollection collection)
        {
            if (collection != null && !ReferenceEquals(collection, alreadyTracked))
                undoGroup.Add(collection);
        }

        if (args.Event == "OnStateChange")
        {
            // For state changes, the first non-blank entry of StateObjectIds is the trigger source.
            // TriggerSourceId is used only when that array has no such entry. For example,
            // ["s1","s2"] with TriggerSourceId "s3" gives the source "s1".
            string primaryShapeId = args.StateObjectIds?.FirstOrDefault(id => !string.IsNullOrWhiteSpace(id)) ?? args.TriggerSourceId;
            if (!string.IsNullOrEmpty(primaryShapeId))
                projectModelHelper.SetTriggerSourceExtended(trigger, primaryShapeId, TrackOldCollection);
        }
        else if (args.Event == "OnClicksOutSide")
        {
            // Click-outside triggers always use the slide itself as their source; TriggerSourceId
            // is ignored for them.
            projectModelHelper.SetTriggerSourceExtended(trigger, args.SlideId, TrackOldCollection);
        }
        else if (!string.IsNullOrEmpty(args.TriggerSourceId))
        {
            // For other events the source changes only when TriggerSourceId is given, so an update
            // without it keeps the trigger's current source.
            projectModelHelper.SetTriggerSourceExtended(trigger, args.TriggerSourceId, TrackOldCollection);
        }
    }

    private void UpdateTrigger(ITriggerBase trigger, CreateOrUpdateJavascriptTriggerArgsExtended args, IUndoGroup undoGroup)
    {
        // The trigger is recorded before any field changes, so the undo group can roll back all of
        // them.
        undoGroup.Add(trigger);

        SetProperty(args.Event, v => trigger.Data.OnStringEvent = v);
        SetProperty(args.JavaScript, v => trigger.Data.JavaScript = v);
        SetProperty(args.TimeSeconds, v => trigger.Data.TimeSeconds = GetNullableValue<double>(v));
        SetProperty(args.KeyCode, v => trigger.Data.OnKeyPressData = KeyPressTriggerHelper.WithExtendedKeyFlag((Keys)GetNullableValue<int>(v)));
        SetProperty(args.StateName, v => trigger.Data.StateName = v);
        // Explicit state object ids win; otherwise a state-change trigger watches its source id.
        // SetStateObjectIds leaves the stored list unchanged when nothing resolves.
        SetStateObjectIds(trigger, GetStateObjectIdsForUpdate(args));

        // Parse failures are skipped silently here because Execute already rejected bad text
        // before reaching this method.
        if (!string.IsNullOrWhiteSpace(args.StateInclude) &&
            StateChangeTriggerHelper.TryParseStateInclude(args.StateInclude.Trim(), out var stateInclude))
        {
            trigger.Data.StateInclude = stateInclude;
        }

        if (!string.IsNullOrWhiteSpace(args.StatesAreNot) &&
            StateChangeTriggerHelper.TryParseStatesAreNot(args.StatesAreNot.Trim(), out var statesAreNot))
        {
            trigger.Data.StatesAreNot = statesAreNot;
        }

        SetClickOutsideShapeIds(trigger, args);

        SetProperty(args.TriggerName, v => trigger.Data.TriggerName = v);
    }

    private void SetClickOutsideShapeIds(ITriggerBase trigger, CreateOrUpdateJavascriptTriggerArgsExtended args)
    {
        // The click-outside list is replaced only for OnClicksOutSide with a non-empty array;
        // otherwise the stored list is kept.
        if (args.Event != "OnClicksOutSide" ||
            args.ClickOutsideShapeIds is not { Length: > 0 })
        {
            return;
        }

        trigger.Data.ClickOutSideObjectGuids.Clear();
        trigger.Data.ClickOutSideObjectGuids.AddRange(GetGuidsFromShapeIds(args.ClickOutsideShapeIds));
    }

    /// <summary>
    /// Example: StateObjectIds null, event OnStateChange and TriggerSourceId "s3" give ["s3"]. An
    /// array holding only blanks is still returned as it is, then resolves to no GUIDs.
    /// </summary>
    private static string[] GetStateObjectIdsForUpdate(CreateOrUpdateJavascriptTriggerArgsExtended args)
    {
        if (args.StateObjectIds is { Length: > 0 })
        {
            return args.StateObjectIds;
        }

        if (args.Event == "OnStateChange" && !string.IsNullOrEmpty(args.TriggerSourceId))
        {
            return [args.TriggerSourceId];
        }

        return null;
    }

    private void SetStateObjectIds(ITriggerBase trigger, string[] stateObjectIds)
    {
        // Materializing first lets the count check decide, so an input that resolves to nothing
        // keeps the trigger's existing list.
        var guids = GetGuidsFromShapeIds(stateObjectIds).ToList();
        if (guids.Count > 0)
        {
            trigger.Data.StatesObjectsGuids = guids;
        }
    }

    /// <summary>
    /// Blank ids are skipped, others trimmed and resolved to shape GUIDs, and unresolved ids are
    /// dropped. For example, ["a", " ", "missing"] yields only the GUID of a. Lookups run lazily
    /// when the caller enumerates.
    /// </summary>
    private IEnumerable<Guid> GetGuidsFromShapeIds(string[] shapeIds)
    {
        if (shapeIds is null)
        {
            return [];
        }

        return shapeIds
            .Where(id => !string.IsNullOrWhiteSpace(id))
            .Select(id => ((ICollectionItem)projectModelHelper.GetShapeFromId(id.Trim()))?.Guid ?? Guid.Empty)
            .Where(g => g != Guid.Empty);
    }

    private IToolResult GetToolResult(string toolCallId, ITriggerBase trigger, bool triggerCreated, CreateOrUpdateJavascriptTriggerArgsExtended args, IUndoGroup undoGroup)
    {
        // Reuses the block streamed for this tool call; when there is none, a block is built from
        // a minimal successful result.
        JavaScriptTriggerToolViewModel jsTriggerToolViewModel = streamingBlockService.GetBlock(toolCallId);

        if (jsTriggerToolViewModel is null)
        {
            var jsTriggerToolResult = new JavaScriptTriggerToolResult
            {
                Id = toolCallId,
                IsPreviewActive = InPreview,
                IsSuccessful = true,
                ToolResponse = null
            };

            jsTriggerToolViewModel = (JavaScriptTriggerToolViewModel)toolViewModelFactory.FromToolResult(jsTriggerToolResult, undoGroup);
        }

        jsTriggerToolViewModel.JavaScript = args.JavaScript;
        jsTriggerToolViewModel.Message = args.Message;

        jsTriggerToolViewModel.Trigger = trigger;

        jsTriggerToolViewModel.SlideId = args.SlideId;

        // The created or updated wording follows triggerCreated and is formatted with the
        // trigger's current name.
        jsTriggerToolViewModel.ActionName = string.Format(triggerCreated ? Resources.JavaScriptTriggerCreatedMarkdownFormatString : Resources.JavaScriptTriggerUpdateddMarkdownFormatString, trigger.Data.TriggerName);
        // The commands capture this trigger and these args, so a later restore reapplies exactly
        // this call's arguments to the same trigger object.
        jsTriggerToolViewModel.UpdateButtonCommands(
            undoGroup,
            preview: new Command(() => Preview(args.SlideId)),
            previewTooltip: string.Format(Resources.ChatPreviewSlideToolTipFormatString, GetRootSlideName(args.SlideId)),
            restore: new Command(() =>
            {
                // The slide is looked up from the view model's SlideId, which was set to
                // args.SlideId above.
                var slide = projectModelHelper.GetSlideBaseFromId(jsTriggerToolViewModel.SlideId);
                if (slide is null)
                {
                    MessageBoxEx.ShowWarning(Resources.TriggerNotFoundWarning);
                    return;
                }

                // Restore runs in its own named undo group, and the slide's collection is recorded
                // before RestoreTrigger may add the trigger back.
                using (IUndoGroup undoGroupRestore = UndoExtensions.UndoManager.BeginUndoGrouping(Resources.JsTriggerToolRestoreUndoAction))
                {
                    undoGroupRestore.Add(slide.Triggers);
                    RestoreTrigger(jsTriggerToolViewModel);

                    using (triggerOperations.BeginUpdate())
                    {
                        UpdateTrigger(trigger, args, undoGroupRestore);
                        // The slide's collection is passed as already tracked here. Every other
                        // collection the trigger leaves is recorded in the restore group.
                        ApplyTriggerSource(trigger, args, undoGroupRestore, slide.Triggers);

                        storylineContext.Project.NotifyTriggerChanged(trigger);

                        // The coordinator receives the restore group, not the one from the
                        // original call.
                        activeBlockCoordinator.ActivateBlock(jsTriggerToolViewModel, trigger.Guid, undoGroupRestore);

                        if (InPreview)
                        {
                            Preview(args.SlideId);
                        }
                    }
                }
            }),
            inspect: new Command(() =>
            {
                // A trigger with no owner belongs to no collection, so a warning is shown instead
                // of opening the trigger editor.
                if (((ICollectionItem)trigger).Owner is null)
                {
                    MessageBoxEx.ShowWarning(Resources.TriggerNotFoundWarning);
                    return;
                }

                triggerWizardLauncher.LaunchEdit(trigger);
            }),
            copy: new Command(() =>
            {
                // Copying puts the script on the clipboard and reports a content-copied analytics
                // event.
                ClipboardEx.SetText(args.JavaScript);
                analyticsReporter.TrackContentCopiedEvent(TaskType, TaskResourceType);
            }));

        // Activation uses the original call's undo group.
        activeBlockCoordinator.ActivateBlock(jsTriggerToolViewModel, trigger.Guid, undoGroup);

        // The payload's first item is the trigger's unique key, the same value a later call passes
        // as Id to update this trigger.
        return StreamingToolResult.Success((((ICollectionItem)trigger).UniqueKey, triggerCreated ? "Created" : "Updated"), jsTriggerToolViewModel);
    }

    private void Preview(string slideId)
    {
        previewHelper.Preview(slideId, TaskType, TaskResourceType, ContentType);
    }

    private void ViewChanged()
    {
        // Here the preview flag comes from whether the current view is the story overview, not
        // from previewHelper.
        bool inPreview = storylineContext.View == Windows.Forms.Forms.MainFormBase.View.StoryOverview;

        foreach (var block in streamingBlockService.GetAllBlocks())
        {
            block.IsPreviewActive = inPreview;
        }
    }
}
