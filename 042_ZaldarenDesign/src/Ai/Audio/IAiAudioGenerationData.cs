namespace Zaldaren.Design.Ai.Audio;

/// <summary>
/// How an AI audio asset was generated (speech or a sound effect); its asset keeps it as its
/// generation data.
/// </summary>
public interface IAiAudioGenerationData : Zaldaren.Design.Ai.IAiGenerationData
{
}
