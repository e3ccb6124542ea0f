/*
 * Dev command that passes its argument text to the agency manager's UpdateCurrentAgentPrompt with
 * true. It fails on blank input or when that call returns false.
 */
using Zaldaren.Configuration;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.UI.ViewModel;
using Autofac;

namespace ElbeLia.AI.Chat.Dev.Commands;

internal sealed class FeatureCommand(ChatControlViewModel chatControlViewModel) : DevCommand(chatControlViewModel)
{
    public override string Name => "feature";
    public override string Description => "Appends a string to the system prompt";

    public override DevCommandResult Execute(string args)
    {
        if (string.IsNullOrWhiteSpace(args))
            return DevCommandResult.Failure("You need to pass a feature to add to the agent's system prompt!");

        // The agency manager is resolved from the global container at run time, not taken through
        // the constructor.
        var agencyManager = ContainerFactoryBase.Container.Resolve<IAgencyManager>();
        if (!agencyManager.UpdateCurrentAgentPrompt(args, true)) return DevCommandResult.Failure("Nothing updated");

        return DevCommandResult.Success("The system prompt has been updated with the following:\n\n" + args);
    }
}
