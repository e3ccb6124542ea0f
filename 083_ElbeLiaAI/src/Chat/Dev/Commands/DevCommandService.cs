/*
 * Recognizes dot-prefixed chat prompts as developer commands and dispatches them, reporting any
 * output as dev bubbles in the chat view model. The constructor registers the six commands only
 * when the AiChatDev feature is available. Check repeats that test, so no prompt is treated as a
 * command while the feature is off.
 */
using Environment = System.Environment;
using System;
using Zaldaren;
using Zaldaren.Configuration;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Commands;
using ElbeLia.AI.Chat.UI.ViewModel;
using System.Linq;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Dev.Commands;

internal sealed class DevCommandService
{
    private const string CommandPrefix = ".";

    private readonly ChatControlViewModel chatControlViewModel;
    private readonly List<IDevCommand> devCommands = [];

    public DevCommandService(ChatControlViewModel chatControlViewModel, IChatManager chatManager, IAgencyManager agencyManager)
    {
        this.chatControlViewModel = chatControlViewModel;

        if (!Features.AiChatDev.IsAvailable()) return;

        devCommands.Add(new WipeMemoryCommand(chatControlViewModel));
        devCommands.Add(new ForgetThatCommand(chatControlViewModel));
        devCommands.Add(new KeepOnlyLastCommand(chatControlViewModel, chatManager));
        devCommands.Add(new KeepOnlyFirstCommand(chatControlViewModel, chatManager));
        devCommands.Add(new FeatureCommand(chatControlViewModel));
        devCommands.Add(new SystemCommand(chatControlViewModel, agencyManager));
    }

    public bool Check(string prompt)
    {
        if (!Features.AiChatDev.IsAvailable()) return false;
        // Once the prompt parses as a command, Check returns true even for an unknown name. False
        // means the prompt was not handled here.
        if (!CommandParser.TryParse(prompt, CommandPrefix, out var commandName, out var args))
            return false;

        // Names match without regard to case, so ".WIPEMEM" finds wipeMem. The first match in
        // registration order wins.
        var command = devCommands.Find(c => c.Name.EqualsIgnoreCase(commandName));

        if (command is null)
        {
            // An unknown name lists every registered command through its ToString output, shown as
            // an error bubble.
            var helpMessage = "It looks like you're trying to execute a dev command. Here are the options:\r\n" +
                              string.Join(Environment.NewLine,
                                  devCommands.Select(c => $" > {c}"));

            chatControlViewModel.AddDevBubble(helpMessage, true);
        }
        else
        {
            var result = command.Execute(args);
            // A command that returns no message, such as a bare Success(), adds no bubble.
            if (!string.IsNullOrEmpty(result.Message))
            {
                chatControlViewModel.AddDevBubble(result.Message, result.IsError);
            }
        }

        return true;
    }
}
