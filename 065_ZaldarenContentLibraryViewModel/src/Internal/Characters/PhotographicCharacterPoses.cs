/*
 * Builds the pose items for one photographic character from its library metadata. It lists them
 * most recently used first, with ties kept in manifest order. Construction and sorting happen
 * once, on first enumeration, and the list is then reused. The same list is exposed both as items
 * and as per-item filter-value sets, in the same order.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using ThreeSixty.Model;
    using ViewModel.Characters;

    internal sealed class PhotographicCharacterPoses :
        IEnumerable<IItem>,
        IEnumerable<IEnumerable<IFilterValueReference>>
    {
        private readonly Lazy<IEnumerable<IItem>> items;

        /// <summary>
        /// Both enumerations read this one list, so their orders always match.
        /// </summary>
        private IEnumerable<IItem> SortedItems => items.Value;

        public PhotographicCharacterPoses(
            INotifier notifier,
            ISelection selection,
            ICacheFactory cacheFactory,
            ICacheKeyCalculator cacheKeyCalculator,
            CropType cropType,
            ICharacterFactory characterFactory,
            string characterId,
            ICharacterUsages usages)
        {
            // The library lookup, item creation and sorting are deferred until the first
            // enumeration.
            items = new Lazy<IEnumerable<IItem>>(
                () =>
                {
                    // The id comparison ignores case. First throws if no meta matches, and the
                    // cast throws if the matching meta is not photographic.
                    var searchResult = characterFactory.Library.Metas.First(meta => meta.Id.Equals(characterId, StringComparison.OrdinalIgnoreCase));
                    var photographicCharacterMeta = (IPhotographicCharacterMeta)searchResult;
                    // The index overload records each pose's position in the manifest, which is
                    // used to break ties.
                    var list = photographicCharacterMeta.Poses
                        .Select((pose, manifestIndex) =>
                        {
                            var poseConfiguration = characterFactory.CharacterConfigurationFactory.CreatePhotographic(
                                characterId,
                                pose.Id);

                            return new
                            {
                                Item = new PhotographicCharacterPoseItem(
                                    new AcceptExecuter(notifier),
                                    new PhotographicCharacterPoseCachingBitmapPrimitiveProvider(
                                        cacheFactory,
                                        cacheKeyCalculator,
                                        characterFactory,
                                        poseConfiguration,
                                        cropType),
                                    selection,
                                    characterFactory,
                                    poseConfiguration,
                                    new CharacterConfigurationComparer(),
                                    pose,
                                    usages),
                                LastUsed = usages.GetLastUsed(poseConfiguration),
                                ManifestIndex = manifestIndex
                            };
                        })
                        .OrderByDescending(item => item.LastUsed)
                        .ThenBy(item => item.ManifestIndex)
                        .Select(item => item.Item)
                        .ToList<IItem>();
                    return list;
                });
        }


        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public IEnumerator<IItem> GetEnumerator()
        {
            return SortedItems.GetEnumerator();
        }
        IEnumerator<IEnumerable<IFilterValueReference>> IEnumerable<IEnumerable<IFilterValueReference>>.GetEnumerator()
        {
            // The cast works because every item built above is a PhotographicCharacterPoseItem,
            // which enumerates its filter values.
            return SortedItems.Cast<IEnumerable<IFilterValueReference>>().GetEnumerator();
        }
    }
}
