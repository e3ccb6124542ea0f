/*
 * Dev command that keeps the first n user turns. It counts the user messages in the chat history
 * and clears the surplus from the end.
 */
using System.Linq;
using ElbeLia.AI.Chat.UI.ViewModel;
using Zaldaren.ThreeSixty.Model.AI;

namespace ElbeLia.AI.Chat.Dev.Commands;

internal sealed class KeepOnlyFirstCommand(ChatControlViewModel chatControlViewModel, IChatManager chatManager) : DevCommand(chatControlViewModel)
{
    private readonly IChatManager chatManager = chatManager;

    public override string Name => "first";

    public override string Description => "Clears all but the first n user messages and responses.";

    public override DevCommandResult Execute(string args)
    {
        if (!int.TryParse(args.Trim(), out var count))
            return DevCommandResult.Failure($"The {Name} command requires an integer argument.");

        // With 5 user messages and ".first 2", ClearLast receives 3. A count larger than the total
        // produces a negative number, which is passed on unchanged.
        chatControlViewModel.ClearLast(chatManager.ChatHistory.Count(m => m.Role == ChatMessageRole.User) - count);
        return DevCommandResult.Success();
    }
}
