/*
 * Creates or updates an execute-JavaScript trigger on a slide from a chat tool call. Execute
 * checks the slide and the event, then looks for the trigger: first on the slide, then in a block
 * streamed by an earlier call. It checks state-change arguments and creates a trigger if none was
 * found, registering collections with the undo group before each change. Inside one
 * trigger-operations update it writes the properties and source, notifies the project, and builds
 * the view model with its buttons. The streaming block service keeps one view model per tool call
 * id, and a throttled view-change subscription keeps their preview flags current.
 */
using Zaldaren;
using Resources = ElbeLia.AI.Properties.Resources;
using Wpf = Zaldaren.Wpf;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Enums;
using Zaldaren.Reactive;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.ProjectModel.Triggers;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.Tools.Triggers;
using ElbeLia.AI.Chat.Tools.Triggers.Args;
using ElbeLia.AI.Chat.Tools.Triggers.Results;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using ElbeLia.AI.Properties;
using ElbeLia.AI.Utils;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using ZaldarenCommonUtils = Zaldaren.CommonUtils;
using FormsLib = Zaldaren.Windows.Forms;
using Action = Zaldaren.Design.Triggers.Action;
using Zaldaren.Wpf;
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Triggers;
using Agent = ElbeLia.AI.Chat.Agents.Agent;

[Description("Creates or updates an execute-javascript trigger. Requires SlideId. Use exact object IDs from slide JSON.")]
internal sealed class CreateOrUpdateJavascriptTriggerToolExtended : SyncToolBase<CreateOrUpdateJavascriptTriggerToolExtendedArgs>, ISupportUndo, IStreamingTool, IToolBeginsOnMainThread, IDisposable
{
    public override ResponseType ResponseType => ResponseType.Generation;
    string ISupportUndo.UndoActionName => Resources.JsTriggerToolUndoAction;
    /// <summary>
    /// Passed to previewHelper.Preview with the task type and resource type to label previews from
    /// this tool.
    /// </summary>
    private const string ContentType = "javascript_trigger";
    private bool disposed;
    private readonly JavascriptTriggerActiveBlockCoordinator activeBlockCoordinator;
    private readonly ITriggerWizardLauncher triggerWizardLauncher;
    private readonly IChatAnalyticsReporter analyticsReporter;
    /// <summary>
    /// Created in the constructor and released once in Dispose.
    /// </summary>
    private readonly IDisposable viewChangedSubscription;
    private readonly IStorylineContext storylineContext;
    private readonly ProjectModelHelper projectModelHelper;
    private readonly PreviewHelper previewHelper;
    private readonly ToolViewModelFactory toolViewModelFactory;
    /// <summary>
    /// Holds the streamed view models keyed by tool call id; Execute also searches all of them for
    /// the trigger of an earlier call.
    /// </summary>
    private readonly JavaScriptTriggerToolViewModelService streamingBlockService;
    private readonly ITriggerOperations triggerOperations;
    private bool InPreview => previewHelper.InPreview;
    /// <summary>
    /// Matching is ordinal and case-sensitive, so a trimmed event that differs from an entry only
    /// by letter case is rejected; the error text in Execute lists the same ten events and must be
    /// kept in step with this set.
    /// </summary>
    internal static readonly HashSet<string> SupportedTriggerEvents = new(StringComparer.Ordinal)
    {
        TriggerEvents.OnStart,
        TriggerEvents.OnEnd,
        TriggerEvents.OnClick,
        TriggerEvents.OnDoubleClick,
        TriggerEvents.OnRightClick,
        TriggerEvents.OnClicksOutSide,
        TriggerEvents.OnKeyPress,
        TriggerEvents.OnStateChange,
        TriggerEvents.OnTimelineEvent,
        TriggerEvents.OnMouseHover
    };

    public CreateOrUpdateJavascriptTriggerToolExtended(ITriggerWizardLauncher triggerWizardLauncher,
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
        // Throttle(200 ms) collapses a burst of ViewChanged messages into one ViewChanged call,
        // made once 200 ms pass with no new message.
        viewChangedSubscription = Zaldaren.ApplicationDispatcher.Messages
            .Observe(typeof(MainFormBase.Messages.ViewChanged))
            .Throttle(TimeSpan.FromMilliseconds(200))
            .ObserveOnCurrentScheduler()
            .Subscribe(_ => ViewChanged());
    }

    public void Dispose()
    {
        // A repeated Dispose returns here, so the subscription is disposed only once.
        if (disposed)
        {
            return;
        }

        disposed = true;
        viewChangedSubscription?.Dispose();
    }

    /// <summary>
    /// Placeholder result shown while arguments still stream in; the title is the animation one
    /// when the agent name equals the JsAnimator id attribute ignoring case, else the interaction
    /// one, and the script and message start empty.
    /// </summary>
    public IToolResult GetStreamingResult(string id, Agent currentAgent)
    {
        return new JavaScriptTriggerToolResult
        {
            Id = id,
            Title = string.Equals(KnownAgent.JsAnimator.GetIdAttribute(), currentAgent.Name, StringComparison.InvariantCultureIgnoreCase) ? Resources.JavaScriptAnimationTitle : Resources.JavaScriptInteractionTitle,
            ActionName = Resources.WritingJavaScript,
            JavaScript = string.Empty,
            Message = string.Empty,
            IsPreviewActive = InPreview,
            IsSuccessful = true
        };
    }

    /// <summary>
    /// Clears the streamed blocks and the coordinator's active-block state together.
    /// </summary>
    public override void Reset()
    {
        streamingBlockService.Reset();
        activeBlockCoordinator.Reset();
    }

    protected override IToolResult Execute(string toolCallId, CreateOrUpdateJavascriptTriggerToolExtendedArgs args, IUndoGroup undoGroup)
    {
        // A null args object also fails here, through the path that hides any streamed block for
        // this call.
        if (string.IsNullOrWhiteSpace(args?.SlideId))
        {
            return FailureWithStreamingCleanup(toolCallId, "Invalid slide Id");
        }

        var slide = projectModelHelper.GetSlideBaseFromId(args.SlideId);
        if (slide is null)
        {
            return FailureWithStreamingCleanup(toolCallId, "Invalid slide. Please update the request and try again");
        }

        // A blank event defaults to OnStart; otherwise it is trimmed, so " OnClick " is checked as
        // "OnClick".
        var normalizedEvent = string.IsNullOrWhiteSpace(args.Event)
            ? TriggerEvents.OnStart
            : args.Event.Trim();

        if (!SupportedTriggerEvents.Contains(normalizedEvent))
        {
            return FailureWithStreamingCleanup(toolCallId,
                $"Invalid Event '{args.Event}'. Supported values are {TriggerEvents.OnStart}, {TriggerEvents.OnEnd}, {TriggerEvents.OnClick}, {TriggerEvents.OnDoubleClick}, {TriggerEvents.OnRightClick}, {TriggerEvents.OnClicksOutSide}, {TriggerEvents.OnKeyPress}, {TriggerEvents.OnStateChange}, {TriggerEvents.OnTimelineEvent}, and {TriggerEvents.OnMouseHover}.");
        }

        // Written back so UpdateTrigger, ApplyTriggerSource and the state-change checks all see
        // the normalized event.
        args.Event = normalizedEvent;

        var triggersCollection = slide.Triggers;
        var isNewTrigger = false;
        ITriggerBase trigger = null;

        if (!string.IsNullOrEmpty(args.Id))
        {
            trigger = projectModelHelper.GetTriggerFromId(args.Id, slide);
            // A trigger with this id but another action is treated as not found, so unless a
            // streamed block supplies one, a new JavaScript trigger is created below and the other
            // trigger is left as it is.
            if (trigger?.Data.Action is not Action.executeJavaScript)
            {
                trigger = null;
            }

            if (trigger is null)
            {
                // Fallback when the id is not on the slide: the most recent streamed block for the
                // same slide whose trigger's UniqueKey equals the id.
                var prevJsBlock = streamingBlockService.GetAllBlocks().LastOrDefault(b => b.SlideId == args.SlideId && b.Trigger?.UniqueKey == args.Id);
                trigger = prevJsBlock?.Trigger;

                if (trigger is not null)
                {
                    // The collection goes into the undo group before RestoreTrigger may add to it,
                    // so the re-add can be undone.
                    undoGroup.Add(triggersCollection);
                    // RestoreTrigger returns false when the block's slide cannot be found or the
                    // collection already holds the trigger; either case is reported as a wrong id.
                    if (!RestoreTrigger(prevJsBlock))
                    {
                        return FailureWithStreamingCleanup(toolCallId,
                            string.Format(CultureInfo.InvariantCulture, "You provided invalid arguments, you provided the trigger ID {0} however the slide {1} does not contain that trigger. Please update the request and try again", args.Id, args.SlideId
                            ));
                    }
                }
            }
        }

        // These checks run before a new trigger is created, so a rejected state-change call adds
        // no new trigger.
        if (args.Event == TriggerEvents.OnStateChange)
        {
            if (string.IsNullOrEmpty(args.StateName))
            {
                return FailureWithStreamingCleanup(toolCallId, "When event is OnStateChange, stateName is required (e.g. 'Normal', 'Hidden', 'Visited', or a custom state name).");
            }

            // True only when at least one entry is non-blank; an array of blanks counts as no ids.
            var hasStateObjectIds = args.StateObjectIds?.Any(id => !string.IsNullOrWhiteSpace(id)) == true;
            if (!hasStateObjectIds && string.IsNullOrEmpty(args.TriggerSourceId))
            {
                return FailureWithStreamingCleanup(toolCallId, "When event is OnStateChange, stateObjectIds or triggerSourceId is required to specify which shape(s) to watch for state changes.");
            }

            // Only validated here; UpdateTrigger parses the value again and stores it.
            if (!string.IsNullOrWhiteSpace(args.StateInclude) &&
                !StateChangeTriggerHelper.TryParseStateInclude(args.StateInclude.Trim(), out _))
            {
                return FailureWithStreamingCleanup(toolCallId,
                    string.Format(CultureInfo.InvariantCulture,
                        "Invalid stateInclude '{0}'. Use includeAll, includeAnyOf, or includeNoneOf (aliases: all, any, none).",
                        args.StateInclude));
            }

            if (!string.IsNullOrWhiteSpace(args.StatesAreNot) &&
                !StateChangeTriggerHelper.TryParseStatesAreNot(args.StatesAreNot.Trim(), out _))
            {
                return FailureWithStreamingCleanup(toolCallId,
                    string.Format(CultureInfo.InvariantCulture,
                        "Invalid statesAreNot '{0}'. Use IsAre or IsAreNot (aliases: are, is, not)." ,
                        args.StatesAreNot));
            }
        }

        // A new trigger gets a fresh PreviewId from a new Guid, and the collection joins the undo
        // group before the Add.
        if (trigger is null)
        {
            isNewTrigger = true;
            trigger = TriggerBaseCreator.Create();
            trigger.Data.Action = Action.executeJavaScript;
            trigger.Data.OnStringEvent = args.Event;
            trigger.PreviewId = ZaldarenCommonUtils.GetUniqueKey(Guid.NewGuid());
            undoGroup.Add(triggersCollection);
            triggersCollection.Add(trigger);
        }

        using (triggerOperations.BeginUpdate())
        {
            UpdateTrigger(trigger, args, undoGroup);
            // For a new trigger the slide collection is already in the undo group, so it is passed
            // on to keep ApplyTriggerSource from adding it twice; otherwise null lets every
            // changed collection be recorded.
            var collectionAlreadyTracked = isNewTrigger ? triggersCollection : null;
            ApplyTriggerSource(trigger, args, undoGroup, collectionAlreadyTracked);
            storylineContext.Project.NotifyTriggerChanged(trigger);

            // Stores the script as the trigger's AI generation data after the change notification.
            trigger.GenerationData = new AiTriggerGenerationData(args.JavaScript);
            if (InPreview)
            {
                Preview(args.SlideId);
            }

            return GetToolResult(toolCallId, trigger, isNewTrigger, args, undoGroup);
        }
    }

    /// <summary>
    /// Activates the streamed block for this call, if any, and hides its tool view before returning
    /// the failure message.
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
    /// Returns an empty string when the slide id does not resolve, so the tooltip still formats.
    /// </summary>
    private string GetRootSlideName(string id)
    {
        return projectModelHelper.GetSlideBaseFromId(id)?.RootSlide.DisplayName ?? string.Empty;
    }

    /// <summary>
    /// True only when the block has a trigger, its slide resolves and that slide's collection lacks
    /// the trigger, which is then appended; a null block returns false.
    /// </summary>
    private bool RestoreTrigger(JavaScriptTriggerToolViewModel block)
    {
        var trigger = block?.Trigger;
        var slide = trigger is not null ? projectModelHelper.GetSlideBaseFromId(block.SlideId) : null;
        if (slide is not null && !slide.Triggers.Contains(trigger))
        {
            slide.Triggers.Add(trigger);
            return true;
        }

        return false;
    }

    private void ApplyTriggerSource(ITriggerBase trigger, CreateOrUpdateJavascriptTriggerToolExtendedArgs args, IUndoGroup undoGroup, ITriggerCollection alreadyTracked = null)
    {
        // Callback for SetTriggerSourceExtended: records each changed collection in the undo group
        // unless it is null or the same instance as alreadyTracked.
        void OnChanged(ITriggerCollection collection)
        {
            if (collection is not null && !ReferenceEquals(collection, alreadyTracked))
            {
                undoGroup.Add(collection);
            }
        }

        if (args.Event == TriggerEvents.OnStateChange)
        {
            // Only the first non-blank state object ID becomes the source; the rest are stored
            // through SetStateObjectIds.
            var sourceId = args.StateObjectIds?.FirstOrDefault(id => !string.IsNullOrWhiteSpace(id)) ?? args.TriggerSourceId;
            // With no non-blank state id and no TriggerSourceId the current source is left
            // unchanged.
            if (!string.IsNullOrEmpty(sourceId))
            {
                projectModelHelper.SetTriggerSourceExtended(trigger, sourceId, OnChanged);
            }
        }
        else if (args.Event == TriggerEvents.OnClicksOutSide)
        {
            // OnClicksOutSide is a slide-level trigger
            projectModelHelper.SetTriggerSourceExtended(trigger, args.SlideId, OnChanged);
        }
        else if (!string.IsNullOrEmpty(args.TriggerSourceId))
        {
            // For other events the source changes only when TriggerSourceId is given; otherwise
            // the existing source stays.
            projectModelHelper.SetTriggerSourceExtended(trigger, args.TriggerSourceId, OnChanged);
        }
    }

    private void UpdateTrigger(ITriggerBase trigger, CreateOrUpdateJavascriptTriggerToolExtendedArgs args, IUndoGroup undoGroup)
    {
        // The trigger is registered with the undo group before any of its properties change.
        undoGroup.Add(trigger);

        SetProperty(args.Event, v => trigger.Data.OnStringEvent = v);
        SetProperty(args.JavaScript, v => trigger.Data.JavaScript = v);
        SetProperty(args.TimeSeconds, v => trigger.Data.TimeSeconds = GetNullableValue(v));
        // The key code is cast to a Forms Keys value and passed through the helper that adds the
        // extended-key flag.
        SetProperty(args.KeyCode, v => trigger.Data.OnKeyPressData = KeyPressTriggerHelper.WithExtendedKeyFlag((System.Windows.Forms.Keys)GetNullableValue(v)));
        SetProperty(args.StateName, v => trigger.Data.StateName = v);
        // State guids are replaced only when at least one id resolves to a shape; otherwise the
        // stored list is kept.
        SetStateObjectIds(trigger, GetStateObjectIdsForUpdate(args));
        // StateInclude changes only when the text is non-blank and parses; an absent value keeps
        // the current setting.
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

        // Must run after OnStringEvent is set, since it acts only for OnClicksOutSide.
        SetClickOutsideShapeIds(trigger, args);
        SetProperty(args.TriggerName, v => trigger.Data.TriggerName = v);
    }

    private void SetClickOutsideShapeIds(ITriggerBase trigger, CreateOrUpdateJavascriptTriggerToolExtendedArgs args)
    {
        // The list is kept as-is unless the event is OnClicksOutSide and at least one id is given;
        // after Clear, ids that resolve to no shape leave it shorter or empty.
        if (args.Event != TriggerEvents.OnClicksOutSide || args.ClickOutsideShapeIds is not { Length: > 0 })
        {
            return;
        }

        trigger.Data.ClickOutSideObjectGuids.Clear();
        trigger.Data.ClickOutSideObjectGuids.AddRange(GetGuidsFromShapeIds(args.ClickOutsideShapeIds));
    }

    /// <summary>
    /// Explicit StateObjectIds win even if all are blank; otherwise for OnStateChange a
    /// TriggerSourceId "s1" gives ["s1"]; anything else gives null, which yields no guids.
    /// </summary>
    private static string[] GetStateObjectIdsForUpdate(CreateOrUpdateJavascriptTriggerToolExtendedArgs args)
    {
        if (args.StateObjectIds is { Length: > 0 })
        {
            return args.StateObjectIds;
        }

        if (args.Event == TriggerEvents.OnStateChange && !string.IsNullOrEmpty(args.TriggerSourceId))
        {
            return [args.TriggerSourceId];
        }

        return null;
    }

    private void SetStateObjectIds(ITriggerBase trigger, string[] stateObjectIds)
    {
        // Materialized so the count check and the stored list use one evaluation of the lookups.
        var guids = GetGuidsFromShapeIds(stateObjectIds).ToList();
        if (guids.Count > 0)
        {
            trigger.Data.StatesObjectsGuids = guids;
        }
    }

    /// <summary>
    /// Lazy sequence: blank ids are skipped, the rest trimmed and looked up, and unresolved shapes
    /// dropped, so ["a", " ", "zz"] with only "a" known gives one guid.
    /// </summary>
    private IEnumerable<Guid> GetGuidsFromShapeIds(string[] shapeIds)
    {
        if (shapeIds is null)
        {
            return [];
        }

        return shapeIds.Where(id => !string.IsNullOrWhiteSpace(id))
            .Select(id => projectModelHelper.GetShapeFromId(id.Trim())?.Guid ?? Guid.Empty)
            .Where(g => g != Guid.Empty);
    }

    /// <summary>
    /// Reuses the block streamed for this call, or builds one through the factory, then fills it,
    /// wires its four commands, marks it active and returns the trigger key with "Created" or
    /// "Updated".
    /// </summary>
    private IToolResult GetToolResult(string toolCallId, ITriggerBase trigger, bool triggerCreated, CreateOrUpdateJavascriptTriggerToolExtendedArgs args, IUndoGroup undoGroup)
    {
        var jsTriggerToolViewModel = streamingBlockService.GetBlock(toolCallId);
        if (jsTriggerToolViewModel is null)
        {
            var toolResult = new JavaScriptTriggerToolResult
            {
                Id = toolCallId,
                IsPreviewActive = InPreview,
                IsSuccessful = true
            };

            jsTriggerToolViewModel = (JavaScriptTriggerToolViewModel)toolViewModelFactory.FromToolResult(toolResult, undoGroup);
        }

        jsTriggerToolViewModel.JavaScript = args.JavaScript;
        jsTriggerToolViewModel.Message = args.Message;
        jsTriggerToolViewModel.Trigger = trigger;
        jsTriggerToolViewModel.SlideId = args.SlideId;
        // The created or updated format string is chosen by triggerCreated and filled with the
        // trigger's name.
        jsTriggerToolViewModel.ActionName = string.Format(triggerCreated ? Resources.JavaScriptTriggerCreatedMarkdownFormatString : Resources.JavaScriptTriggerUpdateddMarkdownFormatString, trigger.Data.TriggerName);
        jsTriggerToolViewModel.UpdateButtonCommands(undoGroup,
            new Wpf.Command(() => Preview(args.SlideId)),
            string.Format(Resources.ChatPreviewSlideToolTipFormatString, GetRootSlideName(args.SlideId)),
            new Wpf.Command(() =>
            {
                // Restore runs later from the block's button, under its own undo grouping, and
                // reapplies the arguments captured from this call.
                var restoreSlide = projectModelHelper.GetSlideBaseFromId(jsTriggerToolViewModel.SlideId);
                if (restoreSlide is null)
                {
                    FormsLib.MessageBoxEx.ShowWarning(Resources.TriggerNotFoundWarning);
                    return;
                }

                // The grouping stays open until this lambda ends, so every restore step undoes as
                // one action.
                using var projectUndoGroup = UndoExtensions.UndoManager.BeginUndoGrouping(Resources.JsTriggerToolRestoreUndoAction);
                projectUndoGroup.Add(restoreSlide.Triggers);
                RestoreTrigger(jsTriggerToolViewModel);

                using (triggerOperations.BeginUpdate())
                {
                    UpdateTrigger(trigger, args, projectUndoGroup);
                    // The slide collection was added to the group just above, so it is passed as
                    // already tracked.
                    ApplyTriggerSource(trigger, args, projectUndoGroup, restoreSlide.Triggers);
                    storylineContext.Project.NotifyTriggerChanged(trigger);

                    activeBlockCoordinator.ActivateBlock(jsTriggerToolViewModel, trigger.Guid, projectUndoGroup);
                    if (InPreview)
                    {
                        Preview(args.SlideId);
                    }
                }
            }),
            new Wpf.Command(() =>
            {
                // A trigger with no Owner only gets a warning instead of opening the edit wizard.
                if (trigger.Owner is null)
                {
                    FormsLib.MessageBoxEx.ShowWarning(Resources.TriggerNotFoundWarning);
                    return;
                }

                triggerWizardLauncher.LaunchEdit(trigger);
            }),
            new Wpf.Command(() =>
            {
                FormsLib.ClipboardEx.SetText(args.JavaScript);
                // Each copy is reported to analytics with this tool's task and resource type.
                analyticsReporter.TrackContentCopiedEvent(TaskType, TaskResourceType);
            }));

        // Marks this block as the active one for the trigger's Guid, under the tool call's undo
        // group.
        activeBlockCoordinator.ActivateBlock(jsTriggerToolViewModel, trigger.Guid, undoGroup);

        return StreamingToolResult.Success(new
        {
            GuidId = trigger.UniqueKey,
            Action = triggerCreated ? "Created" : "Updated",
        }, jsTriggerToolViewModel);
    }

    private void Preview(string slideId)
    {
        previewHelper.Preview(slideId, TaskType, TaskResourceType, ContentType);
    }

    private void ViewChanged()
    {
        // Preview is treated as active only when the storyline view is Slide, and the flag is set
        // on every streamed block.
        var active = (StorylineView)storylineContext.View == StorylineView.Slide;
        foreach (var block in streamingBlockService.GetAllBlocks())
        {
            block.IsPreviewActive = active;
        }
    }
}
