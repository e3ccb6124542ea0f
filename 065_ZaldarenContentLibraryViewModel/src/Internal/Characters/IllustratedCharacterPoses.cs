/*
 * Produces the pose items offered for one illustrated character configuration. The constructor
 * decides which poses qualify at once. The items, each with its own executer, caching bitmap
 * provider and comparer, are built on first enumeration and then reused.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Zaldaren.ThreeSixty.Model;
    using ViewModel.Characters;

    internal sealed class IllustratedCharacterPoses : IEnumerable<IItem>
    {
        private readonly Lazy<IEnumerable<IItem>> items;

        public IllustratedCharacterPoses(
            INotifier notifier,
            ISelection selection,
            ICacheFactory cacheFactory,
            ICacheKeyCalculator cacheKeyCalculator,
            CropType cropType,
            ICharacterFactory characterFactory,
            IIllustratedCharacterConfiguration illustratedCharacterConfiguration)
        {
            // Every enum value is tested. A pose is kept if it supports the rendered perspective,
            // and, under a headshot crop, only if it also supports headshots. Each kept pose gets
            // a configuration copying the character, expression and perspective. ToList fixes this
            // list at construction.
            var configurations = Enum.GetValues(typeof(IllustratedCharacterPose))
                .Cast<IllustratedCharacterPose>()
                .Where(pose => (cropType != CropType.Headshot || pose.Supports(CropType.Headshot)) && pose.SupportsRendered(illustratedCharacterConfiguration.Perspective))
                .Select(pose => characterFactory.CharacterConfigurationFactory.CreateIllustrated(illustratedCharacterConfiguration.CharacterId, illustratedCharacterConfiguration.Expression, pose, illustratedCharacterConfiguration.Perspective))
                .ToList();

            // Items are created on first enumeration. The inner ToList makes later enumerations
            // return the same item instances rather than new ones.
            items = new Lazy<IEnumerable<IItem>>(() => configurations
                .Select(configuration => new IllustratedCharacterPoseItem(new AcceptExecuter(notifier), new IllustratedCharacterPoseCachingBitmapPrimitiveProvider(cacheFactory, cacheKeyCalculator, characterFactory, configuration, cropType), selection, characterFactory, cropType, configuration, new CharacterConfigurationComparer()))
                .ToList());

        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IItem> GetEnumerator()
        {
            // Every enumerator walks the same lazily built list.
            return items.Value.GetEnumerator();
        }
    }
}
