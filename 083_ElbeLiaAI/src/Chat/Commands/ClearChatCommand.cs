/*
 * Chat command that clears the chat when the parsed name matches one of its accepted names,
 * ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Chat.Commands;

internal sealed class ClearChatCommand : IChatCommand
{
    private static readonly IReadOnlyCollection<string> DefaultCommands = new[] { "clear", "clear-history", "clearhistory", "reset" };

    public bool CanExecute(string commandText)
    {
        return GetCommands().Any(command => command.Equals(commandText, StringComparison.OrdinalIgnoreCase));
    }

    public void Execute(IChatControlViewModel chatControlViewModel)
    {
        chatControlViewModel.ClearChat();
    }

    private static IReadOnlyCollection<string> GetCommands()
    {
        // The names are read from the resource on every CanExecute call. A non-blank value such as
        // "wipe; purge" replaces the built-in list entirely, giving { "wipe", "purge" }. The value
        // is split on semicolon, comma or pipe, and each entry is trimmed.
        var configured = Resources.AiChatClearCommands;

        if (!string.IsNullOrWhiteSpace(configured))
        {
            return configured
                .Split([';', ',', '|'], StringSplitOptions.RemoveEmptyEntries)
                .Select(command => command.Trim())
                .Where(command => !string.IsNullOrWhiteSpace(command))
                .ToArray();
        }

        // A blank resource value falls back to the four built-in names.
        return DefaultCommands;
    }
}
