using System;
using System.IO;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model
{
    /// <summary>
    /// Renders Illustrated character images to a stream.
    /// </summary>
    internal sealed class IllustratedCharacterThumbnails : ICharacterThumbnails
    {
        /// <summary>
        /// The hero image is capped at this size instead of the per-crop maximum the other
        /// thumbnails take from CropType.
        /// </summary>
        private const int HeroDimension = 2048;
        private const string HeroFileName = "hero.png";
        private const IllustratedCharacterPose DefaultCropPose = IllustratedCharacterPose.Neutral;
        private const IllustratedCharacterExpression DefaultExpression = IllustratedCharacterExpression.Neutral;
        private const IllustratedCharacterPerspective DefaultPerspective = IllustratedCharacterPerspective.Front;

        private readonly IIllustratedCharacterRenderer illustratedCharacterRenderer;
        private readonly string characterId;
        private readonly IllustratedCharacterExpression heroExpression;
        private readonly IllustratedCharacterPose heroPose;
        private readonly IllustratedCharacterPerspective heroPerspective;

        public event EventHandler Progressed;

        /// <summary>
        /// Matches the four RenderAndSave calls in Save, each raising Progressed once; keep the two
        /// in step if renders are added or removed.
        /// </summary>
        internal static int StepCount => 4;

        public IllustratedCharacterThumbnails(IIllustratedCharacterRenderer illustratedCharacterRenderer, IIllustratedCharacterConfiguration heroConfiguration, string characterId)
        {
            this.illustratedCharacterRenderer = illustratedCharacterRenderer;
            this.characterId = characterId;

            // Without a hero configuration the hero falls back to the same neutral, front-facing
            // full-body pose used for the full crop thumbnail.
            if (heroConfiguration == null)
            {
                heroExpression = DefaultExpression;
                heroPose = DefaultCropPose;
                heroPerspective = DefaultPerspective;
                return;
            }

            heroExpression = heroConfiguration.Expression;
            heroPose = heroConfiguration.Pose;
            heroPerspective = heroConfiguration.Perspective;
        }

        /// <summary>
        /// Save the thumbnails as pngs to a unique directory within a stream container.
        /// </summary>
        /// <param name="destinationStreamContainer">The stream container to save to.</param>
        public void Save(IWriteableStreamContainer destinationStreamContainer)
        {
            // Hero first, then full, torso and headshot crops; each progress event follows one saved
            // entry in this order.
            RenderAndSave(destinationStreamContainer, HeroFileName, heroExpression, heroPose, heroPerspective, CropType.Full, HeroDimension);

            RenderAndSaveCropThumbnail(destinationStreamContainer, DefaultExpression, DefaultCropPose, DefaultPerspective, CropType.Full);
            RenderAndSaveCropThumbnail(destinationStreamContainer, DefaultExpression, IllustratedCharacterPose.Talking, DefaultPerspective, CropType.Torso);
            // The pose passed here is not used, because RenderAndSave sends headshot crops to
            // RenderHeadBitmap, which takes no pose.
            RenderAndSaveCropThumbnail(destinationStreamContainer, DefaultExpression, DefaultCropPose, DefaultPerspective, CropType.Headshot);
        }

        private void RenderAndSaveCropThumbnail(IWriteableStreamContainer destinationContainer, IllustratedCharacterExpression expression, IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective, CropType cropType)
        {
            RenderAndSave(destinationContainer, cropType.GetFileName(), expression, pose, perspective, cropType, cropType.GetMaxThumbnailDimension());
        }

        private void RenderAndSave(IWriteableStreamContainer destinationContainer, string entryName, IllustratedCharacterExpression expression, IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective, CropType cropType, int maxDimension)
        {
            // Headshot crops take a separate render path without pose or crop type; every other crop
            // type goes through RenderBitmap.
            using (Stream stream = cropType == CropType.Headshot
                                       ? illustratedCharacterRenderer.RenderHeadBitmap(characterId, expression, perspective, maxDimension)
                                       : illustratedCharacterRenderer.RenderBitmap(characterId, expression, pose, perspective, cropType, maxDimension))
            {
                destinationContainer.AddEntry(entryName, stream, true);
                // Raised only after the entry is added, so a render or save that throws raises no
                // progress for that step.
                NotifyProgressed();
            }
        }

        private void NotifyProgressed()
        {
            OnProgressed(EventArgs.Empty);
        }

        private void OnProgressed(EventArgs args)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            EventHandler handler = Progressed;
            handler?.Invoke(this, args);
        }
    }
}
