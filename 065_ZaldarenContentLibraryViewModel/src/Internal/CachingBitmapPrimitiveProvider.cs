/*
 * Serves a resized bitmap for an item from the shared cache, falling back to a source provider
 * when the cache misses. A cached entry is reused only if it was made with the current IPP
 * version; otherwise it is disposed and removed. On a miss, the source bitmap is shrunk to fit a
 * square set by the cache item type and added to the cache under the subclass's key. It is then
 * handed to the optional checksum validator, and the source provider is disposed. The source
 * provider is created lazily per key and replaced when the key changes, and this provider
 * re-raises its Updated event.
 */
using System;
using System.Drawing;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.IntelPrimitives.Interop;
using Microsoft.Extensions.Logging;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal abstract class CachingBitmapPrimitiveProvider : IBitmapPrimitiveProvider
    {
        private Tuple<string, IBitmapPrimitiveProvider> sourceBitmapPrimitiveProvider;
        public event EventHandler Updated;

        public BitmapPrimitive BitmapPrimitive
        {
            get
            {
                // The key is fetched on every read, so if a subclass's key changes, it gets a
                // different cache entry and a fresh source provider.
                var cacheKey = this.GetCacheKey();
                Loggers.ThreeSixtyCaching.LogInformation(
                    "CachingBitmapPrimitiveProvider.BitmapPrimitive requesting bitmap primitive for item with key={CacheKey}",
                    cacheKey ?? string.Empty);
                var cachedBitmapPrimitive = this.CacheFactory.Cache.Get<BitmapPrimitive>(cacheKey);
                if (cachedBitmapPrimitive != null)
                {
                    var currentIppVersion = IntelPerformancePrimitives.Version;
                    if (cachedBitmapPrimitive.IppVersion == currentIppVersion)
                    {
                        Loggers.ThreeSixtyCaching.LogInformation(
                            "CachingBitmapPrimitiveProvider.BitmapPrimitive returning cached bitmap primitive for item with key={CacheKey}",
                            cacheKey ?? string.Empty);
                        return cachedBitmapPrimitive;
                    }
                    
                    Loggers.ThreeSixtyCaching.LogInformation(
                        "CachingBitmapPrimitiveProvider.BitmapPrimitive detected cached bitmap primitive with key={CacheKey} created with out of date IPP version (CachedIppVersion: {CachedIppVersion}, CurrentIppVersion: {CurrentIppVersion})",
                        cacheKey ?? string.Empty,
                        cachedBitmapPrimitive.IppVersion,
                        currentIppVersion);
                    // The stale entry is disposed before the cache forgets it; the source path
                    // below then rebuilds it.
                    cachedBitmapPrimitive.Dispose();
                    cachedBitmapPrimitive = null;
                    this.CacheFactory.Cache.Remove(cacheKey);
                }

                var sourcePrimitive = this.SourceBitmapPrimitiveProvider.BitmapPrimitive;
                // A null source bitmap is returned as is and nothing is cached, so the next read
                // tries the source again.
                if (sourcePrimitive == null)
                {
                    Loggers.ThreeSixtyCaching.LogInformation(
                        "CachingBitmapPrimitiveProvider.BitmapPrimitive failed to retrieve bitmap primitive for item with key={CacheKey}",
                        cacheKey ?? string.Empty);
                    return null;
                }
                
                Loggers.ThreeSixtyCaching.LogInformation(
                    "CachingBitmapPrimitiveProvider.BitmapPrimitive adding bitmap primitive to the cache for item with key={CacheKey}",
                    cacheKey ?? string.Empty);
                // The target size fits the source ROI inside a square whose side is
                // GetMaxDimension for this cache item type.
                var transformedBitmapPrimitive = sourcePrimitive.Resize(DrawingHelper.ShrinkRectangleToFit(new Rectangle(Point.Empty, new Size(this.cacheItemType.GetMaxDimension(), this.cacheItemType.GetMaxDimension())), sourcePrimitive.Roi).Size);
                this.CacheFactory.Cache.Add(cacheKey, transformedBitmapPrimitive);
                this.checksumValidator?.ComputeChecksumForCachedItem(cacheKey, transformedBitmapPrimitive);
                this.checksumValidator?.ValidateChecksumForCachedItem(cacheKey, transformedBitmapPrimitive, GetSourceBitmapPrimitiveIdentifier);
                // Once the result is cached, the source provider is no longer needed; a later read
                // of FailedToLoadImage, or a later cache miss, creates a new one through
                // SourceBitmapPrimitiveProvider.
                this.DisposeSourceBitmapPrimitiveProvider();

                return transformedBitmapPrimitive;
            }
        }

        public bool FailedToLoadImage => this.SourceBitmapPrimitiveProvider.FailedToLoadImage;

        protected ICacheFactory CacheFactory { get; }

        private IBitmapPrimitiveProvider SourceBitmapPrimitiveProvider
        {
            get
            {
                var cacheKey = this.GetCacheKey();
                // The existing provider is reused only while its stored key equals the current key
                // by ordinal comparison.
                if (this.sourceBitmapPrimitiveProvider?.Item1.Equals(cacheKey, StringComparison.Ordinal) ?? false)
                {
                    return this.sourceBitmapPrimitiveProvider.Item2;
                }

                // The old provider is unhooked and disposed before a new one is made for the
                // current key.
                this.DisposeSourceBitmapPrimitiveProvider();
                this.sourceBitmapPrimitiveProvider = new Tuple<string, IBitmapPrimitiveProvider>(cacheKey, this.GetSourceBitmapPrimitiveProvider());
                this.sourceBitmapPrimitiveProvider.Item2.Updated += SourceBitmapProviderUpdated;
                return this.sourceBitmapPrimitiveProvider.Item2;
            }
        }

        private readonly CacheItemType cacheItemType;
        private readonly ICachedBitmapPrimitiveChecksumValidator checksumValidator;

        protected CachingBitmapPrimitiveProvider(ICacheFactory cacheFactory, CacheItemType cacheItemType, ICachedBitmapPrimitiveChecksumValidator checksumValidator = null)
        {
            this.CacheFactory = cacheFactory;
            this.cacheItemType = cacheItemType;
            this.checksumValidator = checksumValidator;
        }

        public void Dispose()
        {
            this.DisposeSourceBitmapPrimitiveProvider();
        }

        protected abstract IBitmapPrimitiveProvider GetSourceBitmapPrimitiveProvider();
        protected abstract string GetCacheKey();

        /// <summary>
        /// Returns null unless a subclass overrides it; the validator receives this method itself,
        /// not its result.
        /// </summary>
        protected virtual ICachingBitmapPrimitiveIdentifier GetSourceBitmapPrimitiveIdentifier()
        {
            return null;
        }

        private void DisposeSourceBitmapPrimitiveProvider()
        {
            if (sourceBitmapPrimitiveProvider == null)
            {
                return;
            }

            // Unhooking before Dispose keeps a disposed provider from raising Updated through this
            // object.
            sourceBitmapPrimitiveProvider.Item2.Updated -= SourceBitmapProviderUpdated;
            sourceBitmapPrimitiveProvider.Item2.Dispose();
            sourceBitmapPrimitiveProvider = null;
        }

        private void SourceBitmapProviderUpdated(object sender, EventArgs e)
        {
            // Passes on the source provider as the sender rather than this object.
            this.Updated?.Invoke(sender, e);
        }
    }
}
