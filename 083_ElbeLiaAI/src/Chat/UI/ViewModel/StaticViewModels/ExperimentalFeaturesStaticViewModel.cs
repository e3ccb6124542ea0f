/*
 * Holds a fixed prompt, plus a bindable Message. The prompt asks the model to turn an
 * experimental-agents list, supplied in an earlier system message, into a markdown list with
 * exactly one bullet per agent, written in a language also given earlier.
 */
namespace ElbeLia.AI.Chat.UI.ViewModel.StaticViewModels;

internal sealed class ExperimentalFeaturesStaticViewModel : NotifyPropertyChangedSource, IStaticViewModel
{
    /// <summary>
    /// A raw string literal: the indentation up to the closing quotes is stripped, so the prompt
    /// text starts at column zero. It names no agents or language itself and depends on both being
    /// in earlier messages. The one-bullet-per-agent and no-splitting rules, together with the
    /// three-agent example, keep the bullet count equal to the agent count. The word limit and the
    /// ban on introductions and trailing periods keep the output to a bare list.
    /// </summary>
    public const string ExperimentalAgentsPrompt = """
                                                   Using the experimental agents list from the prior system message, output a markdown bulleted list only.

                                                   Rules:
                                                   - Output exactly one bullet per agent in that list. The number of bullets must equal the number of agents.
                                                   - Never output multiple bullets for the same agent. Do not split one agent's description into separate capabilities or tasks.
                                                   - Each bullet: **Agent display name** (localized): one brief suggested prompt (at most 10 words) summarizing what that agent helps with overall.
                                                   - Use the agent Name for the display name and the Description only to choose a single overall summary—not to enumerate every capability.
                                                   - Always ensure that your output is in the specified language. Convert the agent name to the specified language as well.
                                                   - Output only the bulleted list. No introduction, headings, or closing text.
                                                   - Write in the language specified earlier. No periods at the end of bullets.
                                                   
                                                   Example format (3 agents → exactly 3 bullets):
                                                   
                                                   - **Display Name A**: Brief overall prompt for agent A
                                                   - **Display Name B**: Brief overall prompt for agent B
                                                   - **Display Name C**: Brief overall prompt for agent C
                                                   """;

    private string? message;
    
    /// <summary>
    /// Goes through SetField like the other view models here, so a bound view refreshes when the
    /// text is set.
    /// </summary>
    public string? Message
    {
        get => this.message;
        set => this.SetField(ref this.message, value);
    }
}
