namespace Zaldaren.Design.Ai;

/// <summary>
/// Generation data of content made by the AI services (images, speech, sound effects, alt text,
/// avatars ...).
/// </summary>
public interface IAiGenerationData : IGenerationData
{
}
