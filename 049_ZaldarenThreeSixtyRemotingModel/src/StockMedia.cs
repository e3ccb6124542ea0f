/*
 * Copies an IStockMedia into a standalone object whose values are fixed once it is built. The
 * public constructor reads each property from the source, and the private-set properties expose
 * those values. The serialization constructor sets nothing itself and leaves restoring state to
 * SerializableBase.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Serializable version of <see cref="IStockMedia" />.
    /// </summary>
    [Serializable]
    public sealed class StockMedia : SerializableBase, IStockMedia
    {
        /// <summary>Constructs <see cref="StockMedia" />.</summary>
        /// <param name="stockMedia">The configuration used to construct <see cref="StockMedia" />.</param>
        public StockMedia(IStockMedia stockMedia)
        {
            // A null stockMedia throws NullReferenceException here, before any property is set.
            Id = stockMedia.Id;
            // The Uri values are shared with the source rather than cloned.
            ThumbnailUrl = stockMedia.ThumbnailUrl;
            DownloadUrl = stockMedia.DownloadUrl;
            DownloadPingbackUrl = stockMedia.DownloadPingbackUrl;
            // AuthorUrl and ProviderUrl are plain strings, while the thumbnail and download links
            // are Uri, matching the types of the interface.
            AuthorName = stockMedia.AuthorName;
            AuthorUrl = stockMedia.AuthorUrl;
            ProviderName = stockMedia.ProviderName;
            ProviderUrl = stockMedia.ProviderUrl;
            // Height, Width and Duration are nullable. A null on the source stays null here, for
            // example an image has no Duration.
            Height = stockMedia.Height;
            Width = stockMedia.Width;
            Duration = stockMedia.Duration;
        }

        /// <summary>
        /// Private, so only the serialization runtime calls it. It adds nothing beyond the base
        /// constructor.
        /// </summary>
        private StockMedia(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        /// <inheritdoc cref="IStockMedia.Id" />
        public string? Id { get; private set; }

        /// <inheritdoc cref="IStockMedia.ThumbnailUrl" />
        public Uri? ThumbnailUrl { get; private set; }

        /// <inheritdoc cref="IStockMedia.DownloadUrl" />
        public Uri? DownloadUrl { get; private set; }

        /// <inheritdoc cref="IStockMedia.DownloadPingbackUrl" />
        public Uri? DownloadPingbackUrl { get; private set; }

        /// <inheritdoc cref="IStockMedia.AuthorName" />
        public string? AuthorName { get; private set; }

        /// <inheritdoc cref="IStockMedia.AuthorUrl" />
        public string? AuthorUrl { get; private set; }

        /// <inheritdoc cref="IStockMedia.ProviderName" />
        public string? ProviderName { get; private set; }

        /// <inheritdoc cref="IStockMedia.ProviderUrl" />
        public string? ProviderUrl { get; private set; }

        /// <inheritdoc cref="IStockMedia.Height" />
        public int? Height { get; private set; }

        /// <inheritdoc cref="IStockMedia.Width" />
        public int? Width { get; private set; }

        /// <inheritdoc cref="IStockMedia.Duration" />
        public TimeSpan? Duration { get; private set; }
    }
}
