/*
 * Dev command that asks the view model to clear the last exchange, one per run. It ignores any
 * argument and always reports success with no message.
 */
using ElbeLia.AI.Chat.UI.ViewModel;

namespace ElbeLia.AI.Chat.Dev.Commands;

internal sealed class ForgetThatCommand(ChatControlViewModel chatControlViewModel) : DevCommand(chatControlViewModel)
{
    public override string Name => "forgetThat";

    public override string Description => "Clears the last user message and response. Can be run over and over to keep popping off the messages array.";

    public override DevCommandResult Execute(string args)
    {
        chatControlViewModel.ClearLast(1);
        return DevCommandResult.Success();
    }
}
