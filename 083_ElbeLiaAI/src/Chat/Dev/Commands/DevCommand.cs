/*
 * Base for dev chat commands. Subclasses supply Name, Description and Execute, and inherit the
 * shared view model and a ".name: description" string used in the help listing.
 */
using ElbeLia.AI.Chat.UI.ViewModel;

namespace ElbeLia.AI.Chat.Dev.Commands;

internal abstract class DevCommand(ChatControlViewModel chatControlViewModel) : IDevCommand
{
    protected readonly ChatControlViewModel chatControlViewModel = chatControlViewModel;

    public abstract string Name { get; }
    public abstract string Description { get; }

    public abstract DevCommandResult Execute(string args);

    public override string ToString() => $".{Name}: {Description}";
}
