using System;
using Zaldaren.Model;
using Zaldaren.Translation;

namespace Zaldaren.Design
{
    /// <summary>
    /// Keeps the consumer lists of a project's assets in step when an asset user (a slide) joins or
    /// leaves the project: the user reports its asset references through AddAssetReference, and each
    /// referenced asset of the user's asset list gains or loses the consumer that refers to it.
    /// </summary>
    internal sealed class AssetUsageCountCalculator : IAssetUsageCalculator
    {
        private IAssets assets;
        private bool increment;

        public ILanguage Language => null;

        public void IncrementUsageCountsForAssetUser(ISlideBase user) => Count(user, true);

        public void DecrementUsageCountsForAssetUser(ISlideBase user) => Count(user, false);

        private void Count(ISlideBase user, bool add)
        {
            assets = user.Assets;
            increment = add;
            if (assets != null)
            {
                user.AddAssetReference(this);
            }
        }

        public void AddReference(IAssetConsumer consumer, params Guid[] referencedAssetGuids)
        {
            foreach (var guid in referencedAssetGuids)
            {
                AddReference(consumer, guid);
            }
        }

        public void AddReference(IAssetConsumer consumer, Guid assetGuid)
        {
            var asset = assetGuid == Guid.Empty ? null : assets.FindAsset(assetGuid);
            if (asset == null)
            {
                return;
            }
            if (increment)
            {
                asset.AddConsumers(consumer);
            }
            else
            {
                asset.RemoveConsumers(consumer);
            }
        }

        /// <summary>
        /// A weak reference does not keep an asset in use, so it is not counted.
        /// </summary>
        public void AddWeakReference(IAssetConsumer consumer, params Guid[] referencedAssetGuids)
        {
        }
    }
}
