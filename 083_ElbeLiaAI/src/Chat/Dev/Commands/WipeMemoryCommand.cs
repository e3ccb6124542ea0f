/*
 * Dev command that calls the view model's WipeMemory. It ignores its argument and returns success
 * with no message, so no bubble is shown.
 */
using ElbeLia.AI.Chat.UI.ViewModel;

namespace ElbeLia.AI.Chat.Dev.Commands;

internal sealed class WipeMemoryCommand(ChatControlViewModel chatControlViewModel) : DevCommand(chatControlViewModel)
{
    public override string Name => "wipeMem";

    public override string Description => "Wipes the entire chat history and clears the agent, forcing a triage on the next user prompt.";

    public override DevCommandResult Execute(string args)
    {
        chatControlViewModel.WipeMemory();
        return DevCommandResult.Success();
    }
}
