namespace Zaldaren.ContentLibrary.ViewModel;

/// <summary>
/// Describes the source of a cached image in words (its ToString), for reports of a cached image that fails its checksum.
/// </summary>
public interface ICachingBitmapPrimitiveIdentifier
{
}
