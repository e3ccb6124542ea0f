/*
 * Brings a slide into view in the designer, runs the named Time Manager properties command on that
 * slide, and then hands keyboard focus back to the chat text box. TryNavigate performs these steps
 * synchronously and in order. Only the focus restore is deferred: it is queued on the main thread
 * so it runs after dispatcher work that is already waiting.
 */
using Zaldaren;
using System.Windows.Threading;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.Slides;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.Tools.Slides;

/// <summary>
/// Shows the slide and opens the Time Manager properties, then restores keyboard focus to the chat prompt.
/// </summary>
internal static class SlidePropertiesNavigation
{
    private const string TimeManagerPropertiesCommandName = "TimeManagerProperties";

    /// <summary>
    /// Returns false, with no side effects, for a blank id or an id that does not resolve to an
    /// IStorylineSlideBase. Otherwise it returns true, even when no command is registered under the
    /// name, because the null-conditional call then skips execution.
    /// </summary>
    public static bool TryNavigate(string? slideId)
    {
        if (string.IsNullOrWhiteSpace(slideId))
        {
            return false;
        }

        IStorylineSlideBase? slide = ResolveSlide(slideId);
        if (slide is null)
        {
            return false;
        }

        ProjectNavigator.ShowSlide(slide, false, false);
        Command.GetCommand(TimeManagerPropertiesCommandName)?.Execute(slide);
        RestoreChatInputFocus();
        return true;
    }

    private static IStorylineSlideBase? ResolveSlide(string slideId)
    {
        return ContainerFactoryBase.Container
            .Resolve<ProjectModelHelper>()
            .GetSlideFromId(slideId) as IStorylineSlideBase;
    }

    private static void RestoreChatInputFocus()
    {
        // Dialog close and shell activation can return focus to the ribbon/main window.
        JoinableTaskFactory joinableTaskFactory = ContainerFactoryBase.Container
            .Resolve<JoinableTaskFactory>();
        IChatMessageService chatMessageService = ContainerFactoryBase.Container
            .Resolve<IChatMessageService>();

        // Both services are resolved on the calling thread before the task is scheduled. The task
        // is fire-and-forget, so TryNavigate returns without waiting for focus to move.
        joinableTaskFactory.RunAsync(async () =>
        {
            await joinableTaskFactory.SwitchToMainThreadAsync();
            // Yielding at ApplicationIdle lets pending dispatcher work, such as a dialog closing,
            // finish first, so that work does not steal focus back after the text box is focused.
            await Dispatcher.Yield(DispatcherPriority.ApplicationIdle);
            chatMessageService.FocusTextBox(false);
        }).Forget();
    }
}
