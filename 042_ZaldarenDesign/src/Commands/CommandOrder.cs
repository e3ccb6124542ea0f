namespace Zaldaren.Design.Commands;

/// <summary>
/// The places of the commands in the list of commands.
/// </summary>
public enum CommandOrder
{
    SaveToCloudCommand,
    ScenePanelCommand
}
