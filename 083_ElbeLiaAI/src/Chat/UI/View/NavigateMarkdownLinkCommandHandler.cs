/*
 * Handles the "navigate" command of Markdown links in chat output by reading the link's attributes
 * and opening the item they name. TryExecute picks one of several routes. A "notes" view opens a
 * slide and its notes tab. A non-blank "context" goes straight to trigger navigation. Otherwise
 * ResolveTarget looks the id up as a shape, slide, scene or question bank, and NavigateTarget
 * shows the match through the project or question-bank navigator. An id that matches no object is
 * tried last as a trigger GUID. When the draw-slide dialog reports false, RestoreFocusAfterDialog
 * later returns focus to the element that had it, or to the chat text box.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Chat.Tools.Variables;
using ElbeLia.AI.Properties;
using ElbeLia.Quiz;
using Zaldaren.Wpf.Controls.MarkdownViewer;
using Zaldaren;
using JoinableTaskFactory = Microsoft.VisualStudio.Threading.JoinableTaskFactory;

namespace ElbeLia.AI.Chat.UI.View;

// Change together:
// - Markdown-rendered deep links in AI chat output.
// - Must stay synchronized with ProjectModelHelper resolution and project navigation methods.
internal sealed class NavigateMarkdownLinkCommandHandler : IMarkdownLinkTargetCommandHandler
{
    public const string CommandName = "navigate";

    private readonly ProjectModelHelper projectModelHelper;
    private readonly IProjectNavigator projectNavigator;
    private readonly IQuestionBankNavigator questionBankNavigator;
    private readonly JoinableTaskFactory jtf;
    private readonly IStorylineContext storylineContext;
    /// <summary>
    /// Lazy, so the chat message service is only resolved when RestoreFocusAfterDialog has to fall
    /// back to the chat text box.
    /// </summary>
    private readonly Lazy<IChatMessageService> chatMessageService;

    public NavigateMarkdownLinkCommandHandler(
        ProjectModelHelper projectModelHelper,
        IProjectNavigator projectNavigator,
        IQuestionBankNavigator questionBankNavigator,
        JoinableTaskFactory jtf,
        Lazy<IChatMessageService> chatMessageService,
        IStorylineContext storylineContext)
    {
        this.projectModelHelper = projectModelHelper;
        this.projectNavigator = projectNavigator;
        this.questionBankNavigator = questionBankNavigator;
        this.jtf = jtf;
        this.chatMessageService = chatMessageService;
        this.storylineContext = storylineContext;
    }

    public string Command => CommandName;

    public string TargetNotFoundMessage => Resources.AiChatNavigateLinkTargetNotFound;

    public bool CanExecute(MarkdownCommandRequest request)
    {
        // No checks happen up front; a bad or unknown target only shows up when TryExecute returns
        // false.
        return true;
    }

    public bool TryExecute(MarkdownCommandRequest request)
    {
        // A missing or blank id fails the request before any lookup runs.
        if (request is null
            || !request.Attributes.TryGetValue("id", out string id)
            || string.IsNullOrWhiteSpace(id))
        {
            return false;
        }

        // The view value is compared case-insensitively, so "Notes" also matches; this route
        // ignores any context attribute.
        if (request.Attributes.TryGetValue("view", out string view)
            && string.Equals(view, "notes", StringComparison.OrdinalIgnoreCase))
        {
            return TryNavigateToNotes(id);
        }

        request.Attributes.TryGetValue("context", out string context);

        // A context means the link names a trigger within that context, so the project-object
        // lookup is skipped.
        if (!string.IsNullOrWhiteSpace(context))
        {
            return TryNavigateTrigger(id, context);
        }

        object target = ResolveTarget(id);
        if (target is not null)
        {
            return NavigateTarget(target);
        }

        // The fallback uses an empty context, so a bare GUID id that is no project object can
        // still open a trigger.
        return TryNavigateTrigger(id);
    }

    /// <summary>
    /// Lookups run in a fixed order and the first hit wins: shape, then slide (which may also match
    /// a child by name), then scene, then question bank. Null means nothing matched.
    /// </summary>
    private object ResolveTarget(string id)
    {
        if (projectModelHelper.GetShapeFromId(id) is { } shape)
        {
            return shape;
        }

        if (projectModelHelper.GetSlideBaseFromId(id, tryChildByName: true) is { } slide)
        {
            return slide;
        }

        return projectModelHelper.GetSceneFromId(id)
            ?? projectModelHelper.GetQuestionBankFromId(id);
    }

    private bool NavigateTarget(object target)
    {
        // Question-bank types are tested before the general project interfaces, so they go to the
        // question-bank navigator first.
        if (target is IQuestionBankScene questionBank)
        {
            questionBankNavigator.ShowQuestionBank(questionBank);
            return true;
        }

        if (target is IQuestionBankSlide drawSlide)
        {
            // Focus is captured before the dialog opens so it can be restored afterwards.
            IInputElement invoker = Keyboard.FocusedElement;
            // The result is true even when ShowDrawSlide returns false; false only starts the
            // focus restore.
            if (!questionBankNavigator.ShowDrawSlide(drawSlide))
            {
                RestoreFocusAfterDialog(invoker);
            }

            return true;
        }

        if (target is IShape shape)
        {
            projectNavigator.ShowShape(shape);
            return true;
        }

        if (target is ISlideBase slide)
        {
            projectNavigator.ShowSlide(slide);
            return true;
        }

        if (target is IScene scene)
        {
            projectNavigator.ShowScene(scene);
            return true;
        }

        // An object of any other type reports failure.
        return false;
    }

    private bool TryNavigateToNotes(string id)
    {
        if (projectModelHelper.GetSlideBaseFromId(id, tryChildByName: true) is not ISlideBase slide)
        {
            return false;
        }

        projectNavigator.ShowSlide(slide);
        // SlideView may be null; the slide is still shown and the call still returns true.
        storylineContext.SlideView?.SelectNotesTab();
        return true;
    }

    private void RestoreFocusAfterDialog(IInputElement invoker)
    {
        // Started without awaiting. Yielding at ApplicationIdle priority lets pending UI work,
        // including focus changes, finish before focus is checked.
        jtf.RunAsync(async () =>
        {
            await jtf.SwitchToMainThreadAsync();
            await System.Windows.Threading.Dispatcher.Yield(System.Windows.Threading.DispatcherPriority.ApplicationIdle);

            IInputElement focused = Keyboard.FocusedElement;
            // If another element already holds focus, it is left alone.
            if (focused is not null && focused != invoker)
            {
                return;
            }

            // With no invoker, or one that refuses focus, the chat text box gets focus instead.
            if (invoker is null || !invoker.Focus())
            {
                chatMessageService.Value.FocusTextBox(false);
            }
        }).Forget();
    }

    private static bool TryNavigateTrigger(string id, string? context = null)
    {
        // contextId stays Guid.Empty when context is blank. With a GUID id and the context "x",
        // the second parse fails and the call returns false without navigating.
        Guid contextId = Guid.Empty;
        return Guid.TryParse(id, out Guid triggerId)
            && (string.IsNullOrWhiteSpace(context) || Guid.TryParse(context, out contextId))
            && VariableReferenceNavigator.TryNavigateTrigger(triggerId, contextId);
    }
}
