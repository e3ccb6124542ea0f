/*
 * Represents one photographic pose as a selectable item with no caption. It can be ordered by last
 * use and enumerated as the pose's filter values. It is selected when the comparer matches its
 * configuration with the current selection's configuration, and choosing it sets only the
 * selection's pose id.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using ThreeSixty.Model;
    using ViewModel.Characters;

    internal sealed class PhotographicCharacterPoseItem : CharacterItem, IEnumerable<IFilterValueReference>,
        IComparable<PhotographicCharacterPoseItem>
    {
        private readonly IEqualityComparer<IPhotographicCharacterConfiguration> equalityComparer;
        private readonly IPhotographicCharacterPoseMeta photographicCharacterPoseMeta;
        private readonly ICharacterUsages usages;

        public IPhotographicCharacterConfiguration CharacterConfiguration { get; }

        /// <summary>
        /// The `as` cast yields null when an illustrated configuration is selected, so the result
        /// depends on how the comparer treats null.
        /// </summary>
        public override bool Selected => equalityComparer.Equals(
            Selection.CharacterConfiguration as IPhotographicCharacterConfiguration,
            CharacterConfiguration);

        public PhotographicCharacterPoseItem(
            IExecuter executer,
            IBitmapPrimitiveProvider bitmapPrimitiveProvider,
            ISelection selection,
            ICharacterFactory characterFactory,
            IPhotographicCharacterConfiguration photographicCharacterConfiguration,
            IEqualityComparer<IPhotographicCharacterConfiguration> equalityComparer,
            IPhotographicCharacterPoseMeta photographicCharacterPoseMeta,
            ICharacterUsages usages)
            : base(executer, bitmapPrimitiveProvider, selection, characterFactory)
        {
            CharacterConfiguration = photographicCharacterConfiguration;
            this.equalityComparer = equalityComparer;
            this.photographicCharacterPoseMeta = photographicCharacterPoseMeta;
            this.usages = usages;
        }

        public override void Select()
        {
            // Only the pose id is passed; the character is not changed here.
            Selection.SetPose(CharacterConfiguration.PoseId);
        }

        public int CompareTo(PhotographicCharacterPoseItem other)
        {
            // The operands are swapped, which makes the order descending: an item whose last-used
            // value compares greater sorts before the other.
            return usages.GetLastUsed(other.CharacterConfiguration).CompareTo(usages.GetLastUsed(CharacterConfiguration));
        }

        protected override string GetDisplayText()
        {
            // Photographic pose items show no text, only the bitmap.
            return string.Empty;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IFilterValueReference> GetEnumerator()
        {
            // The filter values come from the pose's metadata, so filtering code can enumerate the
            // item directly.
            return photographicCharacterPoseMeta.Filters.GetEnumerator();
        }
    }
}
