/*
 * Represents one illustrated pose as a selectable, captioned item. It counts as selected when the
 * comparer matches its configuration with the current selection's configuration. Choosing it
 * changes only the selection's pose, and its caption comes from the pose and crop type.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using System.Collections.Generic;
    using Zaldaren.ThreeSixty.Model;
    using ViewModel.Characters;

    internal sealed class IllustratedCharacterPoseItem : IllustratedCharacterItem
    {
        private readonly CropType cropType;

        /// <summary>
        /// The `as` cast gives null when the current selection is not illustrated, so the outcome
        /// depends on how the comparer treats null.
        /// </summary>
        public override bool Selected => equalityComparer.Equals(
            CharacterConfiguration,
            Selection.CharacterConfiguration as IIllustratedCharacterConfiguration);

        public IllustratedCharacterPoseItem(
            IExecuter executer,
            IBitmapPrimitiveProvider bitmapPrimitiveProvider,
            ISelection selection,
            ICharacterFactory characterFactory,
            CropType cropType,
            IIllustratedCharacterConfiguration illustratedCharacterConfiguration,
            IEqualityComparer<IIllustratedCharacterConfiguration> equalityComparer)
            : base(
                executer,
                bitmapPrimitiveProvider,
                selection,
                characterFactory,
                illustratedCharacterConfiguration,
                equalityComparer)
        {
            this.cropType = cropType;
        }

        public override void Select()
        {
            // Only the pose is pushed; the item's character, expression and perspective are not
            // applied to the selection.
            Selection.SetPose(CharacterConfiguration.Pose);
        }

        protected override string GetDisplayText()
        {
            // The crop type is passed as well, so the same pose can get different names under
            // different crops.
            return CharacterFactory.IllustratedCharacterFactory.GetName(
                CharacterConfiguration.Pose,
                cropType);
        }
    }
}
