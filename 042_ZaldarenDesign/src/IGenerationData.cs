namespace Zaldaren.Design;

/// <summary>
/// The settings that an asset, shape or trigger was generated from (AI image, speech, sound
/// effect ...), stored with it.
/// </summary>
public interface IGenerationData
{
}
