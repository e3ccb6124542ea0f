/*
 * Thumbnail for one review item that renders lazily: the first read of Image or call to Clone
 * renders the meta once and keeps the result. Any failure leaves the shared unavailable image as
 * the fallback. After Dispose it stops loading, returns the fallback, and disposes any container
 * later handed to SetImage.
 */
using System;
using System.Drawing;
using Zaldaren.Caching;
using Zaldaren.Drawing;
using static Zaldaren.Instances;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

internal sealed class ReviewItemImageContainer : IImageContainer
{
    private readonly IReviewItemMetaRenderer reviewItemMetaRenderer;
    private readonly IImageContainerFactory imageContainerFactory;
    private readonly IReviewItemMeta reviewItemMeta;
    private readonly IImageContainer unavailableImage;
    private readonly IProjectResourceCache resourceCache;

    /// <summary>
    /// The rendered container, or null before loading or when rendering failed.
    /// </summary>
    private IImageContainer? wrapped;
    /// <summary>
    /// True once a render has been attempted, whether or not it produced an image.
    /// </summary>
    private bool hasLoadedImage;
    private bool isDisposed;

    public ReviewItemImageContainer(IReviewItemMetaRenderer reviewItemMetaRenderer, IImageContainerFactory imageContainerFactory,
        IReviewItemMeta reviewItemMeta, IImageContainer unavailableImage, IProjectResourceCache resourceCache)
    {
        this.reviewItemMetaRenderer = reviewItemMetaRenderer;
        this.imageContainerFactory = imageContainerFactory;
        this.reviewItemMeta = reviewItemMeta;
        this.unavailableImage = unavailableImage;
        this.resourceCache = resourceCache;
    }

    public void Dispose()
    {
        // The shared unavailable image is not disposed here; it belongs to whoever supplied it.
        wrapped?.Dispose();
        isDisposed = true;
    }

    public Image Image => GetImageContainer()?.Image ?? unavailableImage.Image;

    public void SetImage(IImageContainer? container)
    {
        if (isDisposed)
        {
            // After disposal a late container would never be released otherwise, so it is disposed
            // at once.
            container?.Dispose();
        }
        else
        {
            wrapped = container;
        }
    }

    private static IImageContainer? GetContainer(IReviewItemMetaRenderer reviewItemMetaRenderer, IImageContainerFactory imageContainerFactory, IReviewItemMeta reviewItemMeta, IProjectResourceCache resourceCache)
    {
        // A null stream means there is nothing to render, and the method yields null.
        var stream = reviewItemMetaRenderer.Render(reviewItemMeta.Id);
        if (stream is null)
        {
            return null;
        }
        
        try
        {
            // On success the stream goes to the factory; only the failure path below disposes it
            // here.
            return imageContainerFactory.Create(stream);
        }
        #pragma warning disable CA1031
        catch (Exception error)
        #pragma warning restore CA1031
        {
            // The using declaration disposes the stream at the end of the catch block, after its
            // length and checksum have been read for the report.
            using var thumbnailStream = stream;
            error.Data["ID"] = reviewItemMeta.Id;
            error.Data["Stream Length"] = stream.Length;
            error.Data["Checksum"] = thumbnailStream.CalculateMd5();
            error.Data["Original Checksum"] = reviewItemMeta.Thumbnail.Md5Checksum;
            error.Data["Url"] = reviewItemMeta.Thumbnail.Url;
            // The report is sent without being awaited, and the caller gets null, so the fallback
            // image is shown.
            ErrorReporter.SendSilentlyAsync(error).Forget();
        }

        return null;
    }

    public IImageContainer? Clone()
    {
        // The caller owns the returned clone, whether it comes from the rendered image or from the
        // fallback.
        return GetImageContainer()?.Clone() ?? unavailableImage.Clone();
    }

    private IImageContainer? GetImageContainer()
    {
        if (isDisposed)
        {
            return null;
        }

        if (!hasLoadedImage)
        {
            // Marked before rendering, so a render that fails is not repeated on later reads.
            hasLoadedImage = true;
            SetImage(GetContainer(reviewItemMetaRenderer, imageContainerFactory, reviewItemMeta, resourceCache));
        }
        return wrapped;
    }
}
