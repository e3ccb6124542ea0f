using System.Xml.Linq;
using Zaldaren.Model;
using Zaldaren.Package;

namespace Zaldaren.Design;

/// <summary>
/// The slide's thumbnail as its thumbnail cache holds it: the main preview, its replacement and
/// clearing, and the render-and-publish steps that keep a late render from replacing a newer one.
/// </summary>
public abstract partial class SlideBase
{
    /// <summary>The cached main preview; null when there is none. The cache owns it.</summary>
    internal IThumbnail ThumbnailProvider => thumbnailCache.Primary;

    public void ClearThumbnailProvider() => thumbnailCache.Clear(null);

    /// <summary>Releases every cached preview, the main one and each language's.</summary>
    private void ClearThumbnailProvidersCore() => thumbnailCache.ClearAll();

    /// <summary>Stores provider as the main preview; the one it replaces is disposed.</summary>
    internal void ReassignThumbnailProvider(ThumbnailProvider provider) => thumbnailCache.Replace(provider, null);

    /// <summary>True when a preview image is cached and the slide has not changed since.</summary>
    protected bool IsThumbnailValid() => ThumbnailProvider?.Image != null && !ThumbnailDirty;

    /// <summary>Puts a loaded (or no) preview in place; a preview with an image leaves the slide clean.</summary>
    private protected void ReplacePrimaryThumbnailProvider(ThumbnailProvider provider) => thumbnailCache.RestorePrimary(provider, true);

    /// <summary>The main preview written as an element of that name; null when there is none.</summary>
    protected XElement SerializeThumbnailProvider(IModelWriter writer, XName name) => thumbnailCache.Primary?.CreateXElement(writer, name);

    /// <summary>The cache's generation and version before a render starts.</summary>
    protected (int Generation, int Version) CaptureThumbnailRenderState() => thumbnailCache.CaptureRenderState();

    /// <summary>A copy of the valid main preview at maxSize; null when it is stale or smaller.</summary>
    protected IThumbnail CloneValidDisplayThumbnail(int maxSize) => thumbnailCache.CloneValid(null, maxSize);

    /// <summary>
    /// The slide's thumbnail in the primary language: the cached one when it is still valid, else one
    /// drawn now.
    /// </summary>
    public IThumbnail GetPrimaryLanguageThumbnail(int maxSize) => thumbnailCache.CloneValid(null, maxSize) ?? CreateThumbnail(maxSize);

    /// <summary>
    /// Stores a rendered preview unless the cache changed since generation was captured, and
    /// returns a copy for the caller; a rejected render is returned as it is.
    /// </summary>
    private protected IThumbnail PublishThumbnail(ThumbnailProvider thumbnail, int generation) =>
        thumbnailCache.Publish(thumbnail, null, generation, () => !IsDisposing && !IsDisposed);
}
