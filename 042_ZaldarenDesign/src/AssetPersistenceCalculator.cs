using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Zaldaren.Collections;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design
{
    /// <summary>
    /// Collects the set of asset guids referenced while a project is written, so unused assets can
    /// be told apart from used ones.
    /// </summary>
    internal class AssetPersistenceCalculator<T> : IAssetUsageCalculator where T : class, IAsset
    {
        public ILanguage Language { get; }

        /// <summary>
        /// Used as a concurrent set; the byte value carries no meaning and TryAdd makes duplicate
        /// guids harmless.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, byte> assetGuids = new ConcurrentDictionary<Guid, byte>();

        /// <summary>Initializes a new instance of the <see cref="AssetPersistenceCalculator{T}"/> class.</summary>
        /// <param name="writer">The writer.</param>
        public AssetPersistenceCalculator(IXWriter writer)
        {
            // The writer may be null, which leaves Language null.
            Language = writer?.Language;
        }

        /// <summary>
        /// Determines whether the specified asset is in use.
        /// </summary>
        /// <param name="asset">The asset.</param>
        /// <returns>
        ///   <c>true</c> if the specified asset is in use; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException">asset</exception>
        public bool AssetIsInUse(T asset)
        {
            if (asset == null) throw new ArgumentNullException(nameof(asset));
            return assetGuids.ContainsKey(asset.Guid);
        }

        /// <summary>
        /// Adds the reference.
        /// </summary>
        /// <param name="consumer">The object that refers to the referenced assets.</param>
        /// <param name="referencedAssetGuids">The referenced asset guids.</param>
        public void AddReference(IAssetConsumer consumer, params Guid[] referencedAssetGuids)
        {
            foreach (var guid in referencedAssetGuids)
            {
                AddReference(consumer, guid);
            }
        }

        /// <summary>
        /// Adds the reference.
        /// </summary>
        /// <param name="assetGuid">The referenced asset guid.</param>
        public void AddReference(IAssetConsumer consumer, Guid assetGuid)
        {
            // An empty guid means "no asset" and is never recorded as in use.
            if (assetGuid != Guid.Empty)
            {
                assetGuids.TryAdd(assetGuid, 0);
            }
        }

        /// <summary>
        /// Weak references count the same as strong ones here, and the consumer is not recorded.
        /// </summary>
        public void AddWeakReference(IAssetConsumer consumer, params Guid[] referencedAssetGuids)
        {
            AddReference(null, referencedAssetGuids);
        }
    }
}
