namespace Zaldaren.Package;

/// <summary>
/// A data part that holds media (image, audio, video).
/// </summary>
public interface IMediaDataPart : IDataPart
{
}
