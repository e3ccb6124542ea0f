/*
 * Shows one fixed warning message when run, with SplashClosed timing rather than the UiReady
 * timing that the project actions use.
 */
namespace ElbeLia.Internal.Moniker;

using Zaldaren.Model;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;

internal sealed class StorylineLinkWarningAction : IStorylineLinkAction
{
    private readonly IMessageBox messageBox;

    public StorylineLinkTiming Timing => StorylineLinkTiming.SplashClosed;

    internal string Message { get; }

    public StorylineLinkWarningAction(IMessageBox messageBox, string message)
    {
        this.messageBox = messageBox;
        this.Message = message;
    }

    public void Run() => this.messageBox.ShowWarning(this.Message);
}
