/*
 * Routes a prompt that starts with "/" to the first registered command whose CanExecute accepts
 * the parsed name, then runs it on the chat view model. Any arguments after the name are parsed
 * but ignored.
 */
using System.Collections.Generic;
using System.Linq;
using ElbeLia.AI.Chat.UI.ViewModel;

namespace ElbeLia.AI.Chat.Commands;

internal sealed class ChatCommandService : IChatCommandService
{
    private readonly IReadOnlyList<IChatCommand> commands;

    public ChatCommandService(IEnumerable<IChatCommand> commands)
    {
        // A null command sequence becomes an empty list, so every prompt is then reported as
        // unhandled.
        this.commands = commands?.ToList() ?? new List<IChatCommand>();
    }

    public bool TryHandle(string prompt, IChatControlViewModel chatControlViewModel)
    {
        if (!CommandParser.TryParse(prompt, "/", out var commandName, out _))
            return false;

        var command = commands.FirstOrDefault(c => c.CanExecute(commandName));

        // False here lets the caller treat an unknown "/name" like an ordinary prompt.
        if (command is null)
            return false;

        command.Execute(chatControlViewModel);
        return true;
    }
}
