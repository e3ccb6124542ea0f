namespace Zaldaren.Design.Ai;

/// <summary>
/// Generation settings of content made by the AI service.
/// </summary>
public interface IAiGenerationData : IGenerationData
{
}
