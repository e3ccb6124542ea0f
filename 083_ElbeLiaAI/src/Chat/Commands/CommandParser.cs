/*
 * Splits a prompt into a command name and its arguments when the trimmed text begins with the
 * given prefix, compared ordinally.
 */
using System;

namespace ElbeLia.AI.Chat.Commands;

internal static class CommandParser
{
    public static bool TryParse(string prompt, string prefix, out string commandName, out string commandArgs)
    {
        commandName = string.Empty;
        commandArgs = string.Empty;

        var trimmed = prompt?.Trim();
        if (string.IsNullOrEmpty(trimmed) || !trimmed.StartsWith(prefix, StringComparison.Ordinal))
            return false;

        var afterPrefix = trimmed.Substring(prefix.Length);
        // Only the first space separates the name from the arguments. "/clear all now" yields name
        // "clear" and arguments "all now". "/ x" yields an empty name, so the parse fails.
        var spaceIndex = afterPrefix.IndexOf(' ');

        commandName = spaceIndex == -1
            ? afterPrefix
            : afterPrefix.Substring(0, spaceIndex);

        commandArgs = spaceIndex == -1
            ? string.Empty
            : afterPrefix.Substring(spaceIndex + 1);

        return !string.IsNullOrWhiteSpace(commandName);
    }
}
