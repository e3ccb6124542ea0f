/*
 * Dev command that keeps the last n user turns. It counts the user messages in the chat history
 * and clears the surplus from the start.
 */
using System.Linq;
using ElbeLia.AI.Chat.UI.ViewModel;
using Zaldaren.ThreeSixty.Model.AI;

namespace ElbeLia.AI.Chat.Dev.Commands;

internal sealed class KeepOnlyLastCommand(ChatControlViewModel chatControlViewModel, IChatManager chatManager) : DevCommand(chatControlViewModel)
{
    private readonly IChatManager chatManager = chatManager;

    public override string Name => "last";

    public override string Description => "Clears all but the last n user messages and responses.";

    public override DevCommandResult Execute(string args)
    {
        if (!int.TryParse(args.Trim(), out var count))
            return DevCommandResult.Failure($"The {Name} command requires an integer argument.");

        // With 5 user messages and ".last 2", ClearFirst(3) is called. A non-integer or empty
        // argument fails before anything is cleared.
        chatControlViewModel.ClearFirst(chatManager.ChatHistory.Count(m => m.Role == ChatMessageRole.User) - count);
        return DevCommandResult.Success();
    }
}
