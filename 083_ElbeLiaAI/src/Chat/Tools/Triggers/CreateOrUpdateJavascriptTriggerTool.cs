/*
 * Turns an AI chat tool call into a JavaScript-executing trigger on a slide, with every change
 * recorded in an undo group, and returns a streaming view-model block that offers preview,
 * restore, edit and copy commands. Execute checks the slide id, then picks a trigger: the existing
 * one with that id, the trigger held by the last streamed block for that id (put back on the
 * slide), or a new one. It then writes the fields inside a trigger-operations update scope and
 * binds the block in GetToolResult. The block service and the active-block coordinator are shared
 * state that Reset clears. A throttled view-changed subscription keeps each block's preview flag
 * current until Dispose releases it.
 */
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;
using Zaldaren;
using Resources = ElbeLia.AI.Properties.Resources;
using Design = Zaldaren.Design;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Reactive;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.Tools.Triggers.Args;
using ElbeLia.AI.Chat.Tools.Triggers.Results;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using ElbeLia.AI.Properties;
using ElbeLia.AI.Utils;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Wpf;

namespace ElbeLia.AI.Chat.Tools.Triggers;
using Agent = ElbeLia.AI.Chat.Agents.Agent;

[Description("Return ALL code here. Never put code in the assistant message. If the user is requesting an animation change write code and send it HERE, respond with your message about the update HERE. Be absolutely sure to use the correct triggerSourceId and other object IDs that match the user's request; if ambiguous, ask the user to confirm.")]
internal sealed class CreateOrUpdateJavascriptTriggerTool : SyncToolBase<CreateOrUpdateJavascriptTriggerToolArgs>, ISupportUndo, IStreamingTool, IToolBeginsOnMainThread, IDisposable
{
    /// <summary>
    /// Content-type label passed to the preview helper with each preview request.
    /// </summary>
    private const string ContentType = "javascript_trigger";

    /// <summary>
    /// Makes Dispose idempotent so the subscription is released at most once.
    /// </summary>
    private bool disposed;

    /// <summary>
    /// Given the block, the trigger's Guid and an undo group both when a result is produced and
    /// when the Restore command runs.
    /// </summary>
    private readonly JavascriptTriggerActiveBlockCoordinator activeBlockCoordinator;

    private readonly ITriggerWizardLauncher triggerWizardLauncher;

    private readonly IChatAnalyticsReporter analyticsReporter;

    /// <summary>
    /// Created in the constructor and released only by Dispose.
    /// </summary>
    private readonly IDisposable viewChangedSubscription;

    private readonly IStorylineContext storylineContext;

    private readonly ProjectModelHelper projectModelHelper;

    private readonly PreviewHelper previewHelper;

    private readonly ToolViewModelFactory toolViewModelFactory;

    /// <summary>
    /// Holds the blocks for streamed tool calls: Execute searches all of them to recover a trigger,
    /// GetToolResult looks one up by tool call id, and ViewChanged updates every one.
    /// </summary>
    private readonly JavaScriptTriggerToolViewModelService streamingBlockService;

    private readonly ITriggerOperations triggerOperations;

    public override ResponseType ResponseType => ResponseType.Generation;

    string ISupportUndo.UndoActionName => Resources.JsTriggerToolUndoAction;

    /// <summary>
    /// Read at each use rather than cached, so commands that run later see the current preview
    /// state.
    /// </summary>
    private bool InPreview => previewHelper.InPreview;

    public CreateOrUpdateJavascriptTriggerTool(ITriggerWizardLauncher triggerWizardLauncher, IStorylineContext storylineContext, IChatAnalyticsReporter analyticsReporter, ProjectModelHelper projectModelHelper, PreviewHelper previewHelper, ToolViewModelFactory toolViewModelFactory, JavaScriptTriggerToolViewModelService streamingBlockService, ITriggerOperations triggerOperations, JavascriptTriggerActiveBlockCoordinator activeBlockCoordinator)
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

        // Throttle waits for 200 ms of quiet, so a burst of view changes yields one update. It
        // emits on its timer scheduler, so the stream goes through ObserveOnCurrentScheduler
        // before ViewChanged touches the blocks.
        viewChangedSubscription = Zaldaren.ApplicationDispatcher.Messages.Observe(typeof(MainFormBase.Messages.ViewChanged))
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

        viewChangedSubscription?.Dispose();
    }

    /// <summary>
    /// Builds the placeholder result shown while arguments stream in: JavaScript and message start
    /// empty. The title is the animation one only when the agent name matches the JsAnimator id,
    /// ignoring case.
    /// </summary>
    public IToolResult GetStreamingResult(string id, Agent currentAgent)
    {
        return new JavaScriptTriggerToolResult()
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

    public override void Reset()
    {
        streamingBlockService.Reset();

        // Reset the active block service
        activeBlockCoordinator.Reset();
    }

    protected override IToolResult Execute(string toolCallId, CreateOrUpdateJavascriptTriggerToolArgs args, IUndoGroup undoGroup)
    {
        // The null-conditional also covers null args, which take this failure path.
        if (string.IsNullOrWhiteSpace(args?.SlideId))
        {
            return ToolResult.Failure("Invalid slide Id");
        }

        var slide = projectModelHelper.GetSlideBaseFromId(args.SlideId, false);
        if (slide is null)
        {
            return ToolResult.Failure("Invalid slide. Please update the request and try again");
        }

        var wasNew = false;
        ITriggerBase trigger = null;
        if (!string.IsNullOrEmpty(args.Id))
        {
            // A trigger that is not found, or whose action is not executeJavaScript, is treated as
            // absent below.
            trigger = projectModelHelper.GetTriggerFromId(args.Id, slide);

            // Must be right type
            if (trigger?.Data.Action != Zaldaren.Design.Triggers.Action.executeJavaScript)
            {
                trigger = null;
            }

            // This is main thread safe so we can check the streaming items
            if (trigger is null)
            {
                // Takes the most recent block for this slide and trigger key, so a trigger that
                // has left the slide but is still held by a block can be reused.
                var lastBlock = streamingBlockService.GetAllBlocks().LastOrDefault(b => b.SlideId == args.SlideId && b.Trigger?.UniqueKey == args.Id);
                trigger = lastBlock?.Trigger;
                if (trigger != null)
                {
                    // If we have the previous trigger in the stream, lets add it back to the slide
                    undoGroup.Add(slide.Triggers);
                    // RestoreTrigger returns false when the block's slide cannot be resolved or
                    // already contains the trigger, which ends the call with this failure.
                    if (!RestoreTrigger(lastBlock))
                    {
                        return ToolResult.Failure($"You provided invalid arguments, you provided the trigger ID {args.Id} however the slide {args.SlideId} does not contain that trigger. Please update the request and try again");
                    }
                }
            }
        }

        // Reached with no id, an unmatched id, or a non-JavaScript trigger. The collection joins
        // the undo group before the Add, so undo removes the new trigger.
        if (trigger == null)
        {
            wasNew = true;
            undoGroup.Add(slide.Triggers);
            trigger = TriggerBaseCreator.Create(null);
            trigger.Data.Action = Zaldaren.Design.Triggers.Action.executeJavaScript;
            // The new trigger gets a preview id derived from a fresh Guid.
            trigger.PreviewId = CommonUtils.GetUniqueKey(Guid.NewGuid());
            slide.Triggers.Add(trigger);
        }

        // Updating, previewing and building the result all happen inside one update scope, which
        // ends after the result is returned.
        using (triggerOperations.BeginUpdate())
        {
            UpdateTrigger(trigger, args, undoGroup);

            if (InPreview)
            {
                Preview(args.SlideId);
            }

            return GetToolResult(toolCallId, trigger, wasNew, args, undoGroup);
        }
    }

    /// <summary>
    /// Resolves to an empty string when the slide no longer exists, so the tooltip format never
    /// receives null.
    /// </summary>
    private string GetRootSlideName(string id)
    {
        var slide = projectModelHelper.GetSlideBaseFromId(id, false);
        return slide?.RootSlide.DisplayName ?? string.Empty;
    }

    /// <summary>
    /// Returns true only when the trigger was actually added back. A missing trigger, a missing
    /// slide or a trigger already on the slide returns false.
    /// </summary>
    private bool RestoreTrigger(JavaScriptTriggerToolViewModel block)
    {
        if (block?.Trigger is not null)
        {
            var slide = projectModelHelper.GetSlideBaseFromId(block.SlideId, false);
            if (slide is not null)
            {
                // Restore
                if (!slide.Triggers.Contains(block.Trigger))
                {
                    slide.Triggers.Add(block.Trigger);
                    return true;
                }
            }
        }

        return false;
    }

    private void UpdateTrigger(ITriggerBase trigger, CreateOrUpdateJavascriptTriggerToolArgs args, IUndoGroup undoGroup)
    {
        // Registered before any field changes so the undo group holds the previous values.
        undoGroup.Add(trigger);

        // The event is set to "OnStart" on every call, whatever the trigger had before.
        trigger.Data.OnStringEvent = "OnStart";
        SetProperty(args.JavaScript, v => trigger.Data.JavaScript = v);
        SetProperty(args.TimeSeconds, v => trigger.Data.TimeSeconds = GetNullableValue(v));
        SetProperty(args.TriggerName, v => trigger.Data.TriggerName = v);

        // Generation data is replaced on every update with the JavaScript from the arguments.
        trigger.GenerationData = new AiTriggerGenerationData(args.JavaScript);

        // Sent after all fields are written so listeners see the finished trigger.
        storylineContext.Project.NotifyTriggerChanged(trigger);
    }

    private ToolResult GetToolResult(string toolCallId, ITriggerBase trigger, bool triggerCreated, CreateOrUpdateJavascriptTriggerToolArgs args, IUndoGroup undoGroup)
    {
        // Reuses the block created during streaming for this tool call, or builds one from a
        // temporary result when none exists.
        var block = streamingBlockService.GetBlock(toolCallId);
        if (block is null)
        {
            var tempResult = new JavaScriptTriggerToolResult()
            {
                Id = toolCallId,
                IsPreviewActive = InPreview,
                IsSuccessful = true
            };
            block = (JavaScriptTriggerToolViewModel)toolViewModelFactory.FromToolResult(tempResult, undoGroup);
        }

        block!.JavaScript = args.JavaScript;
        block.Message = args.Message;

        block.Trigger = trigger;
        block.SlideId = args.SlideId;
        // The action text uses the created or updated format string, filled with the trigger name
        // just written.
        block.ActionName = string.Format(triggerCreated ? Resources.JavaScriptTriggerCreatedMarkdownFormatString : Resources.JavaScriptTriggerUpdateddMarkdownFormatString, trigger.Data.TriggerName);
        block.UpdateButtonCommands(undoGroup,
            // Preview button command
            new Command(() => Preview(args.SlideId)),
            string.Format(Resources.ChatPreviewSlideToolTipFormatString, this.GetRootSlideName(args.SlideId)),
            // Restore action command
            new Command(() =>
            {
                // Check if slide still exists
                if (projectModelHelper.GetSlideBaseFromId(block.SlideId, false) is null)
                {
                    MessageBoxEx.ShowWarning(Resources.TriggerNotFoundWarning);
                    return;
                }

                // The restore gets its own undo grouping, separate from the one used when the tool
                // ran.
                using var restoreUndoGroup = UndoExtensions.UndoManager.BeginUndoGrouping(Resources.JsTriggerToolRestoreUndoAction);

                // Make sure this framework element is the currently active one
                activeBlockCoordinator.ActivateBlock(block, trigger.Guid, restoreUndoGroup);

                // Add trigger back to slide
                restoreUndoGroup.Add(projectModelHelper.GetSlideBaseFromId(block.SlideId, false).Triggers);
                RestoreTrigger(block);

                using var update = triggerOperations.BeginUpdate();

                UpdateTrigger(trigger, args, restoreUndoGroup);

                if (InPreview)
                {
                    Preview(args.SlideId);
                }
            }),
            // Edit action command
            new Command(() =>
            {
                // Check if trigger still exists
                if (trigger.Owner is null)
                {
                    MessageBoxEx.ShowWarning(Resources.TriggerNotFoundWarning);
                    return;
                }

                triggerWizardLauncher.LaunchEdit(trigger);
            }),
            // Copy JS Action command
            new Command(() =>
            {
                ClipboardEx.SetText(args.JavaScript);
                // Copying the script is reported to analytics with this tool's task type and
                // resource type.
                analyticsReporter.TrackContentCopiedEvent(TaskType, TaskResourceType);
            }));

        // Runs after the commands are attached, using the same undo group as the tool call.
        activeBlockCoordinator.ActivateBlock(block, trigger.Guid, undoGroup);

        // The model receives the trigger's unique key and "Created" or "Updated". The block goes
        // with it for display.
        return StreamingToolResult.Success(new { TriggerId = trigger.UniqueKey, Result = triggerCreated ? "Created" : "Updated" }, block);
    }

    private void Preview(string slideId)
    {
        previewHelper.Preview(slideId, TaskType, TaskResourceType, ContentType);
    }

    private void ViewChanged()
    {
        // Every block's preview flag is set from the current view, not from the preview helper.
        var inPreview = (StorylineView)storylineContext.View == StorylineView.Preview;

        foreach (var block in streamingBlockService.GetAllBlocks())
        {
            block.IsPreviewActive = inPreview;
        }
    }
}
