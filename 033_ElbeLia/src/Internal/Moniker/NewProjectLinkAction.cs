/*
 * Handles a new-project link by running the new cloud project command once the UI is ready; the
 * link carries no parameters for it.
 */
namespace ElbeLia.Internal.Moniker;

using Zaldaren.Design.Commands;
using ElbeLia.Commands;

internal sealed class NewProjectLinkAction : IStorylineLinkAction
{
    private readonly ICommandRegistry commandRegistry;

    public StorylineLinkTiming Timing => StorylineLinkTiming.UiReady;

    public NewProjectLinkAction(ICommandRegistry commandRegistry)
    {
        this.commandRegistry = commandRegistry;
    }

    public void Run()
    {
        this.commandRegistry.GetCommand<NewCloudProjectCommand>().Execute();
    }
}
