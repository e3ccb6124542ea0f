namespace Zaldaren.Package;

/// <summary>
/// A part whose content type is fixed by its type.
/// </summary>
public interface IFixedContentTypePart
{
    string ContentType { get; }
}
