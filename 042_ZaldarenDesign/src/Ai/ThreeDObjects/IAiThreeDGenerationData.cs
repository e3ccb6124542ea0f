namespace Zaldaren.Design.Ai.ThreeDObjects;

/// <summary>
/// How an AI 3D object asset was generated (from a text prompt or from images); its asset keeps it
/// as its generation data.
/// </summary>
public interface IAiThreeDGenerationData : IGenerationData
{
}
