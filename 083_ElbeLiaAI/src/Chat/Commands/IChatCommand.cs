using ElbeLia.AI.Chat.UI.ViewModel;

namespace ElbeLia.AI.Chat.Commands;

/// <summary>
/// A handler for a special (non-agent) chat command.
/// </summary>
internal interface IChatCommand
{
    /// <summary>
    /// True if this command recognizes the given prompt text. Called before the command is executed.
    /// </summary>
    bool CanExecute(string commandText);

    /// <summary>
    /// Executes the command. The prompt text can be read from the view model's input.
    /// </summary>
    void Execute(IChatControlViewModel chatControlViewModel);
}
