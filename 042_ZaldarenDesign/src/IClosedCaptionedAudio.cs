namespace Zaldaren.Design;

/// <summary>
/// A sound, or a shape that plays one, that can carry closed captions.
/// </summary>
public interface IClosedCaptionedAudio : IClosedCaptionedMedia<IClosedCaptionedAudio>
{
}
