namespace ElbeLia.AI.Chat;

/// <summary>
/// The completion options of a workflow agent, read from its YAML (<see cref="Workflows.WorkflowAgent"/>) and
/// handed to <see cref="IChatClient"/>.
/// </summary>
internal sealed class ChatOptions
{
}
