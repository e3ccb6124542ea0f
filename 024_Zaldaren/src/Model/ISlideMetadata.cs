using System.Drawing;

namespace Zaldaren.Model;

/// <summary>
/// A slide as the project's metadata lists it.
/// </summary>
public interface ISlideMetadata
{
    string Id { get; }

    string Name { get; }

    /// <summary>
    /// The slide's picture, fitted within maxSize pixels on its longer side.
    /// </summary>
    Image GetThumbnail(int maxSize);
}
