namespace Zaldaren.Design;

/// <summary>
/// A shape whose video can carry closed captions (its own captions asset, or one per language).
/// </summary>
public interface IClosedCaptionedVideo : IClosedCaptionedMedia<IClosedCaptionedVideo>
{
}
