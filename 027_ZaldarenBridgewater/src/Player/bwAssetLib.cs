using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects.Data;

using Zaldaren.Bridgewater.Frame;
namespace Zaldaren.Bridgewater.Player
{
    /// <summary>
    /// Asset library
    /// </summary>
    public sealed class bwAssetLib : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>
        /// One lock guards Assets for every caller of AddAsset, because the lookup and the append
        /// must behave as a single step.
        /// </summary>
        private readonly ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim();

        /// <summary>
        /// Constructor
        /// </summary>
        public bwAssetLib()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="assets"></param>
        public bwAssetLib(IList<bwAssetBase> assets)
        {
            // The incoming list is copied, so later changes to the caller's list do not reach the
            // library. Indexes of these assets are left as they are.
            Assets = assets.ToList();
        }

        /// <summary>
        /// Xml node name to be used for serialization
        /// </summary>
        public const string XML_NODE_NAME = "assetlib";

        /// <summary>
        /// An assets that are contained within this presentation
        /// </summary>
        [XmlElement(typeof(bwAsset), ElementName = "asset")]
        [XmlElement(typeof(bwLanguageAssetReference), ElementName = "l10nAssetRef")]
        public List<bwAssetBase> Assets { get; set; } = new List<bwAssetBase>();

        /// <summary>
        /// Add another new asset, but only if it doesn't already exist, and set its index accordingly
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="newAsset"></param>
        /// <returns></returns>
        /// <remarks>
        /// In the multilingual logic there can sometimes be multiple versions of the same asset which we don't want in the 
        /// asset lib so we can check if a version already exists before adding a new one
        /// </remarks>
        public T AddAsset<T>(T newAsset) where T : bwAssetBase
        {
            // Multiple threads could be attempting to add an asset at the same time.
            // No generic way of using ConcurrentQueue in this class. Needs to be locked down.
            cacheLock.EnterUpgradeableReadLock();
            // The upgradeable read lock admits only one such holder at a time. Two threads
            // therefore cannot both miss in FindAsset and then add the same asset twice.
            try
            {
                var asset = FindAsset(newAsset);

                if (asset != null)
                {
                    // An existing equal asset is returned instead of the argument, and it keeps
                    // its original Index. Callers must use the returned instance.
                    return asset;
                }

                asset = newAsset;

                // Upgrading to the write lock is allowed here because this thread already holds
                // the upgradeable lock. Plain readers are blocked only while the add runs.
                cacheLock.EnterWriteLock();
                try
                {
                    // Determine its index and add to asset lib
                    asset.Index = Assets.Count;
                    Assets.Add(asset);
                }
                finally
                {
                    cacheLock.ExitWriteLock();
                }

                return asset;
            }
            finally
            {
                cacheLock.ExitUpgradeableReadLock();
            }
        }

        private T FindAsset<T>(T newAsset) where T : bwAssetBase
        {
            // Only assets of type T are compared, using Equals. Duplicates are therefore found
            // only when T's equality is defined that way; otherwise only the same reference counts
            // as a match.
            return Assets
                .OfType<T>()
                .FirstOrDefault(asset => Equals(asset, newAsset));
        }
    }
}
