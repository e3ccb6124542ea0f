namespace ElbeLia.AI.Chat.Dev.Commands;

internal interface IDevCommand
{
    // Stable, explicit identifier exposed to the model. Renaming the command class
    // must not change this value because it is serialized into the model's context.
    string Name { get; }
    string Description { get; }
    /// <summary>
    /// args is the raw text after the command name. The result goes back through DevCommandResult.
    /// </summary>
    DevCommandResult Execute(string args);
}
