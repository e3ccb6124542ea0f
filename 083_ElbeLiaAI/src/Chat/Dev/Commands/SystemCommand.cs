/*
 * Dev command that opens a modal WPF editor filled with the current agent's system prompt. When
 * the user saves, it writes the edited text back through UpdateCurrentAgentPrompt with false. If
 * there is no current agent, it fails before any window is built. The dialog is built in code as a
 * stretching text row above an auto-height row holding the Cancel and Save buttons.
 */
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.UI.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.Dev.Commands;

internal sealed class SystemCommand(ChatControlViewModel chatControlViewModel, IAgencyManager agencyManager) : DevCommand(chatControlViewModel)
{
    private readonly IAgencyManager agencyManager = agencyManager;

    public override string Name => "system";

    public override string Description => "Opens an editor to modify the system prompt";

    public override DevCommandResult Execute(string args)
    {
        if (agencyManager.CurrentAgent == null)
            return DevCommandResult.Failure("There is no current agent to modify the system prompt.");

        var currentPrompt = agencyManager.CurrentAgent.Prompt;
        var window = new Window
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen,
            Height = 540,
            Width = 960
        };

        var root = new Grid();
        root.RowDefinitions.Add(new RowDefinition());
        // The first row takes the remaining height, and the button row sizes to its content.
        root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

        var textBox = new TextBox
        {
            AcceptsReturn = true,
            AcceptsTab = true,
            Text = currentPrompt,
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(10, 10, 10, 0)
        };

        var buttons = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Right
        };

        var cancelButton = new Button
        {
            Content = "Cancel",
            Width = 100,
            Margin = new Thickness(10)
        };

        // Setting DialogResult closes a window shown with ShowDialog and becomes its return value,
        // so Cancel yields false and Save yields true.
        cancelButton.Click += (_, _) => window.DialogResult = false;

        var saveButton = new Button
        {
            Content = "Save",
            Width = 100,
            Margin = new Thickness(10)
        };

        saveButton.Click += (_, _) => window.DialogResult = true;

        buttons.Children.Add(cancelButton);
        buttons.Children.Add(saveButton);
        Grid.SetRow(buttons, 1);

        root.Children.Add(textBox);
        root.Children.Add(buttons);

        window.Content = root;
        // Focus and caret placement wait for Loaded, because the text box cannot take focus before
        // the window is shown. The caret is placed at the end of the prompt.
        window.Loaded += (_, _) =>
        {
            textBox.Focus();
            textBox.CaretIndex = textBox.Text.Length;
        };

        var updated = false;
        if (window.ShowDialog() == true)
        {
            updated = agencyManager.UpdateCurrentAgentPrompt(textBox.Text, false);
        }

        // On cancel or a rejected update the message is empty, so DevCommandService shows no
        // bubble.
        return DevCommandResult.Success(updated
            ? "The system prompt has been updated!"
            : string.Empty);
    }
}
