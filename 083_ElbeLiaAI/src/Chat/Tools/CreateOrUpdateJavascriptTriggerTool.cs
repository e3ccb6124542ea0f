/*
 * Creates or updates a JavaScript-hook trigger on a slide from the model's arguments and shows it
 * as a chat block. Execute resolves the slide and looks for a trigger to reuse. It first tries a
 * JavaScript-hook trigger with the given id. Failing that, it takes the trigger of an earlier chat
 * block and puts it back on the slide. If neither exists, it creates a new trigger. UpdateTrigger
 * then writes the script, timing and name inside a BeginUpdate scope. GetToolResult binds the chat
 * block and wires its Preview, Restore, Edit and Copy commands. A throttled subscription keeps
 * every block's preview flag in step with the current view until Dispose.
 */
using ElbeLia.AI.Chat.Tools.Triggers;
using ElbeLia.AI.Chat.Tools.Triggers.Results;
using Zaldaren;
using Resources = ElbeLia.AI.Properties.Resources;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Reactive;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using ElbeLia.AI.Properties;
using ElbeLia.AI.Utils;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Wpf;
using System.ComponentModel;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace ElbeLia.AI.Chat.Tools;
using Agent = ElbeLia.AI.Chat.Agents.Agent;

[Description("Return ALL code here. Never put code in the assistant message. If the user is requesting an animation change write code and send it HERE, respond with your message about the update HERE. Be absolutely sure to use the correct triggerSourceId and other object IDs that match the user's request; if ambiguous, ask the user to confirm.")]
internal sealed class CreateOrUpdateJavascriptTriggerTool : SyncToolBase<CreateOrUpdateJavascriptTriggerArgs>, ISupportUndo, IStreamingTool, IToolBeginsOnMainThread, IDisposable
{
    /// <summary>
    /// This flag makes Dispose safe to call more than once; it only guards the subscription
    /// release.
    /// </summary>
    private bool disposed;
    /// <summary>
    /// Passed to the preview helper with every preview request from this tool.
    /// </summary>
    private const string ContentType = "javascript_trigger";
    private readonly JavascriptTriggerActiveBlockCoordinator activeBlockCoordinator;
    private readonly ITriggerWizardLauncher triggerWizardLauncher;
    private readonly IChatAnalyticsReporter analyticsReporter;
    private readonly IDisposable viewChangedSubscription;
    private readonly IStorylineContext storylineContext;
    private readonly ProjectModelHelper projectModelHelper;
    private readonly PreviewHelper previewHelper;
    private readonly ToolViewModelFactory toolViewModelFactory;
    private readonly JavaScriptTriggerToolViewModelService streamingBlockService;
    private readonly ITriggerOperations triggerOperations;
    public override ResponseType ResponseType => ResponseType.Generation;
    string ISupportUndo.UndoActionName => Resources.JsTriggerToolUndoAction;
    private bool InPreview => this.previewHelper.InPreview;

    public CreateOrUpdateJavascriptTriggerTool(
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
        // With Throttle(200 ms), a burst of ViewChanged messages produces a single ViewChanged
        // call once 200 ms pass without a new message.
        this.viewChangedSubscription = ApplicationDispatcher.Messages
            .Observe(new[] { typeof(MainFormBase.Messages.ViewChanged) })
            .Throttle(TimeSpan.FromMilliseconds(200))
            .ObserveOnCurrentScheduler()
            .Subscribe(_ => ViewChanged());
    }

    public void Dispose()
    {
        if (disposed)
        {
            return;
        }

        disposed = true;
        this.viewChangedSubscription?.Dispose();
    }

    /// <summary>
    /// Gives a placeholder shown while the call streams, with empty script and message. The title
    /// is the animation one only when the current agent's name matches the JsAnimator id attribute,
    /// ignoring case; any other agent gets the interaction title.
    /// </summary>
    public IToolResult GetStreamingResult(string id, Agent currentAgent)
    {
        return new JavaScriptTriggerToolResult
        {
            Id = id,
            Title = string.Equals(global::Zaldaren.EnumExtensions.GetIdAttribute(KnownAgent.JsAnimator), currentAgent.Name, StringComparison.InvariantCultureIgnoreCase)
                ? Resources.JavaScriptAnimationTitle
                : Resources.JavaScriptInteractionTitle,
            ActionName = Resources.WritingJavaScript,
            JavaScript = string.Empty,
            Message = string.Empty,
            IsPreviewActive = this.InPreview,
            IsSuccessful = true,
            ToolResponse = null,
        };
    }

    /// <summary>
    /// Clears the cached blocks and the coordinator's state together.
    /// </summary>
    public override void Reset()
    {
        this.streamingBlockService.Reset();
        this.activeBlockCoordinator.Reset();
    }

    protected override IToolResult Execute(string toolCallId, CreateOrUpdateJavascriptTriggerArgs args, IUndoGroup undoGroup)
    {
        if (string.IsNullOrWhiteSpace(args?.SlideId))
        {
            return ToolResult.Failure("Invalid slide Id");
        }

        ISlideBase slide = this.projectModelHelper.GetSlideBaseFromId(args.SlideId);
        if (slide is null)
        {
            return ToolResult.Failure("Invalid slide. Please update the request and try again");
        }

        bool triggerCreated = false;
        ITriggerBase trigger = null;
        // With no Id, the lookups below are skipped and a new trigger is always created.
        if (!string.IsNullOrEmpty(args.Id))
        {
            trigger = this.projectModelHelper.GetTriggerFromId(args.Id, slide);
            // A trigger that exists under this id but has a different action is treated as not
            // found. It is therefore never overwritten with JavaScript.
            if (trigger?.Data.Action != global::Zaldaren.Design.Triggers.Action.SystemJavaScriptHook)
            {
                trigger = null;
            }

            JavaScriptTriggerToolViewModel block = null;
            if (trigger is null)
            {
                // When no live trigger matches, the last block in GetAllBlocks order for the same
                // slide and trigger key supplies the trigger.
                block = this.streamingBlockService.GetAllBlocks()
                    .LastOrDefault(b => b.SlideId == args.SlideId && b.Trigger?.UniqueKey == args.Id);
                trigger = block?.Trigger;
                if (trigger is not null)
                {
                    // The trigger collection is registered before RestoreTrigger re-adds the
                    // trigger, so the re-add can be undone.
                    undoGroup.Add(slide.Triggers);
                }

                // RestoreTrigger returns false when the block's slide cannot be resolved or the
                // trigger is already in its collection. Either case is reported as a bad id
                // instead of creating a duplicate.
                if (trigger is not null && !RestoreTrigger(block))
                {
                    return ToolResult.Failure($"You provided invalid arguments, you provided the trigger ID {args.Id} however the slide {args.SlideId} does not contain that trigger. Please update the request and try again");
                }
            }
        }

        // This branch is reached when no Id was given or nothing matched. The new trigger gets a
        // fresh PreviewId and is added only after the collection is registered for undo.
        if (trigger is null)
        {
            triggerCreated = true;
            undoGroup.Add(slide.Triggers);
            trigger = TriggerBaseCreator.Create(null);
            trigger.Data.Action = global::Zaldaren.Design.Triggers.Action.SystemJavaScriptHook;
            trigger.PreviewId = CommonUtils.GetUniqueKey(Guid.NewGuid());
            slide.Triggers.Add(trigger);
        }

        // The update, the optional preview and the result building all run inside one BeginUpdate
        // scope, which is disposed even on the early return.
        using (this.triggerOperations.BeginUpdate())
        {
            UpdateTrigger(trigger, args, undoGroup);
            if (this.InPreview)
            {
                Preview(args.SlideId);
            }

            return GetToolResult(toolCallId, trigger, triggerCreated, args, undoGroup);
        }
    }

    private string GetRootSlideName(string id)
    {
        return this.projectModelHelper.GetSlideBaseFromId(id)?.RootSlide.DisplayName ?? string.Empty;
    }

    /// <summary>
    /// Returns true only if it actually added the trigger. A null block or trigger, an unknown
    /// slide, or a trigger already present all give false.
    /// </summary>
    private bool RestoreTrigger(JavaScriptTriggerToolViewModel block)
    {
        if (block?.Trigger is not null)
        {
            ISlideBase slide = this.projectModelHelper.GetSlideBaseFromId(block.SlideId);
            if (slide is not null && !slide.Triggers.Contains(block.Trigger))
            {
                slide.Triggers.Add(block.Trigger);
                return true;
            }
        }
        return false;
    }

    private void UpdateTrigger(ITriggerBase trigger, CreateOrUpdateJavascriptTriggerArgs args, IUndoGroup undoGroup)
    {
        // The trigger is registered for undo before any field changes. The event is always set to
        // OnStart, whatever the args hold.
        undoGroup.Add(trigger);
        trigger.Data.OnStringEvent = "OnStart";
        this.SetProperty(args.JavaScript, v => trigger.Data.JavaScript = v);
        this.SetProperty(args.TimeSeconds, v => trigger.Data.TimeSeconds = this.GetNullableValue(v));
        this.SetProperty(args.TriggerName, v => trigger.Data.TriggerName = v);
        // GenerationData is rebuilt from args.JavaScript on every call. NotifyTriggerChanged is
        // raised only after all fields are written.
        trigger.GenerationData = new AiTriggerGenerationData(args.JavaScript);
        this.storylineContext.Project.NotifyTriggerChanged(trigger);
    }

    private ToolResult GetToolResult(string toolCallId, ITriggerBase trigger, bool triggerCreated, CreateOrUpdateJavascriptTriggerArgs args, IUndoGroup undoGroup)
    {
        // A block already streamed for this tool call id is reused. Otherwise the factory builds
        // one from a fresh successful result; the cast expects it to return a
        // JavaScriptTriggerToolViewModel.
        JavaScriptTriggerToolViewModel block = this.streamingBlockService.GetBlock(toolCallId);
        if (block is null)
        {
            JavaScriptTriggerToolResult result = new JavaScriptTriggerToolResult
            {
                Id = toolCallId,
                IsPreviewActive = this.InPreview,
                IsSuccessful = true,
                ToolResponse = null,
            };

            block = (JavaScriptTriggerToolViewModel)this.toolViewModelFactory.FromToolResult(result, undoGroup);
        }

        block.JavaScript = args.JavaScript;
        block.Message = args.Message;
        block.Trigger = trigger;
        block.SlideId = args.SlideId;
        // Whether the trigger was created or updated picks the format string, and the trigger's
        // current name is placed into it.
        block.ActionName = string.Format(triggerCreated ? Resources.JavaScriptTriggerCreatedMarkdownFormatString : Resources.JavaScriptTriggerUpdateddMarkdownFormatString, trigger.Data.TriggerName);
        // The lambdas capture this call's trigger and args. Restore therefore reapplies exactly
        // this call's script, time and name, even after later edits.
        block.UpdateButtonCommands(
            undoGroup,
            new Command(() => Preview(args.SlideId)), string.Format(Resources.ChatPreviewSlideToolTipFormatString, GetRootSlideName(args.SlideId)),
            new Command(() =>
            {
                // The slide is read from block.SlideId at click time, not from args, so it follows
                // any later change to the block.
                ISlideBase restoreSlide = this.projectModelHelper.GetSlideBaseFromId(block.SlideId);
                if (restoreSlide is null)
                {
                    MessageBoxEx.ShowWarning(Resources.TriggerNotFoundWarning);
                    return;
                }

                using IUndoGroup group = UndoExtensions.UndoManager.BeginUndoGrouping(Resources.JsTriggerToolRestoreUndoAction);
                this.activeBlockCoordinator.ActivateBlock(block, trigger.Guid, group);
                group.Add(restoreSlide.Triggers);
                RestoreTrigger(block);
                using (this.triggerOperations.BeginUpdate())
                {
                    UpdateTrigger(trigger, args, group);
                    if (this.InPreview)
                    {
                        Preview(args.SlideId);
                    }
                }
            }),
            new Command(() =>
            {
                // A trigger with no Owner is treated as removed from its slide, so the edit wizard
                // is not opened.
                if (trigger.Owner is null)
                {
                    MessageBoxEx.ShowWarning(Resources.TriggerNotFoundWarning);
                    return;
                }

                this.triggerWizardLauncher.LaunchEdit(trigger);
            }),
            new Command(() =>
            {
                ClipboardEx.SetText(args.JavaScript);
                // The copy is reported to analytics with the tool's task type and resource type.
                this.analyticsReporter.TrackContentCopiedEvent(TaskType, TaskResourceType);
            }));

        // The block is activated for this trigger within the tool's undo group. The result returns
        // the trigger's UniqueKey and whether it was "Created" or "Updated".
        this.activeBlockCoordinator.ActivateBlock(block, trigger.Guid, undoGroup);
        return StreamingToolResult.Success(new { TriggerId = trigger.UniqueKey, Result = triggerCreated ? "Created" : "Updated" }, block);
    }

    private void Preview(string slideId)
    {
        this.previewHelper.Preview(slideId, TaskType, TaskResourceType, ContentType);
    }

    private void ViewChanged()
    {
        // Preview is treated as active only when the current view is Timeline, and that flag is
        // written to every cached block.
        bool inPreview = this.storylineContext.View == global::ElbeLia.StoryView.Timeline;
        foreach (JavaScriptTriggerToolViewModel result in this.streamingBlockService.GetAllBlocks())
        {
            result.IsPreviewActive = inPreview;
        }
    }
}
