using System;
using Zaldaren.Model;
using Zaldaren.Translation;

namespace Zaldaren.Design
{
    /// <summary>
    /// Keeps the consumer lists of a project's assets in step when an asset user (a slide) joins or
    /// leaves the project: the user (a slide, a shape) reports its asset references through AddAssetReference, and each
    /// referenced asset of the user's asset list gains or loses the consumer that refers to it.
    /// </summary>
    internal sealed class AssetUsageCountCalculator : IAssetUsageCalculator
    {
        private IAssets assets;
        private bool increment;

        public ILanguage Language => null;

        public void IncrementUsageCountsForAssetUser(IAssetUser user) => Count(user, true);

        public void DecrementUsageCountsForAssetUser(IAssetUser user) => Count(user, false);

        /// <summary>
        /// The assets counted are those of the user's slide (a slide's own, a shape's slide's), or
        /// the current project's.
        /// </summary>
        private void Count(IAssetUser user, bool add)
        {
            assets = user switch
            {
                ISlideBase slide => slide.Assets,
                IShape shape => shape.Slide?.Assets,
                _ => ProjectProvider.Current?.Assets
            };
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
