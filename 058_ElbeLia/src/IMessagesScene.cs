namespace ElbeLia;

/// <summary>
/// The scene that holds a story's message slides (feedback and prompts), apart from its other scenes.
/// </summary>
public interface IMessagesScene : ISimulationScene
{
}
