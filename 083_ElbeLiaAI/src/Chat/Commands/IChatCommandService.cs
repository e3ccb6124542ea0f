using ElbeLia.AI.Chat.UI.ViewModel;

namespace ElbeLia.AI.Chat.Commands;

/// <summary>
/// Routes chat prompt text to special, non-agent behaviors (like /help or /dev) that never
/// reach an agent.
/// </summary>
internal interface IChatCommandService
{
    /// <summary>
    /// Handles the prompt if it is a special command. Returns true if the prompt was
    /// consumed as a command (and should not be sent to an agent).
    /// </summary>
    bool TryHandle(string prompt, IChatControlViewModel chatControlViewModel);
}
