using System.Drawing;
using Zaldaren.Drawing;

namespace Zaldaren.Design;

/// <summary>
/// Container for cached images.
/// </summary>
public sealed class CachedImageContainer : IImageContainer
{
    private readonly IImageContainer imageContainer;
    private readonly bool isCached;

    /// <summary>
    /// Gets the image.
    /// </summary>
    public Image Image => imageContainer.Image;

    /// <summary>
    /// Initializes a new instance of the <see cref="CachedImageContainer"/> class from a filename.
    /// </summary>
    /// <param name="fileName">The filename.</param>
    /// <param name="isCached">Whether to cache.</param>
    public CachedImageContainer(string fileName, bool isCached)
        : this(new ImageContainer(fileName), isCached)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CachedImageContainer"/> class from an image.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="isCached">Whether to cache.</param>
    public CachedImageContainer(Image image, bool isCached)
        : this(new ImageContainer(image), isCached)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CachedImageContainer"/> class.
    /// </summary>
    /// <param name="imageContainer">The image container.</param>
    /// <param name="isCached">Whether to cache.</param>
    public CachedImageContainer(IImageContainer imageContainer, bool isCached)
    {
        this.imageContainer = imageContainer;
        this.isCached = isCached;
    }

    /// <summary>
    /// Disposes the cached image container.
    /// </summary>
    public void Dispose()
    {
        // A cached container's image belongs to the cache, so disposing this wrapper leaves it
        // alive.
        if (!isCached)
        {
            imageContainer.Dispose();
        }
    }

    /// <summary>
    /// Clones the image container.
    /// </summary>
    /// <returns>The cloned container.</returns>
    public IImageContainer Clone()
    {
        // The clone is of the inner container and has no cached flag, so it is disposed as normal.
        return imageContainer.Clone();
    }
}
