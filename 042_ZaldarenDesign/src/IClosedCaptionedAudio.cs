namespace Zaldaren.Design;

/// <summary>
/// A shape whose audio can carry closed captions (its own captions asset, or one per language).
/// </summary>
public interface IClosedCaptionedAudio : IClosedCaptionedMedia<IClosedCaptionedAudio>
{
}
