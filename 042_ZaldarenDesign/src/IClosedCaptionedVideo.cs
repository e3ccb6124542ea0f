namespace Zaldaren.Design;

/// <summary>
/// A video, or a shape that plays one, that can carry closed captions.
/// </summary>
public interface IClosedCaptionedVideo : IClosedCaptionedMedia<IClosedCaptionedVideo>
{
}
