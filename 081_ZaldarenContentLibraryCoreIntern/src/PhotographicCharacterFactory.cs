/*
 * Answers queries about photographic characters by finding their metadata in the character
 * library, and passes display text through the localizer. Pose ids and filters are read straight
 * from the meta, while the default pose and crop rectangles are read from a character that the
 * creator builds from that meta. Character ids match case-insensitively, and every character
 * lookup uses First, so an unknown character id throws InvalidOperationException instead of
 * returning null.
 */
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class PhotographicCharacterFactory : IPhotographicCharacterFactory
    {
        private readonly ICharacterLibrary characterLibrary;
        private readonly ICharacterCreator characterCreator;
        private readonly IPhotographicCharacterPoseMap poseMap;
        private readonly ILocalizer localizer;

        /// <summary>
        /// Validity depends only on the localizer; the library and the creator are not checked.
        /// </summary>
        public bool IsValid => localizer.IsValid;
        public IPhotographicCharacterPoseMap PoseMap => poseMap;

        public PhotographicCharacterFactory(
            ICharacterLibrary characterLibrary,
            ICharacterCreator characterCreator,
            IPhotographicCharacterPoseMap poseMap,
            ILocalizer localizer)
        {
            this.characterLibrary = characterLibrary;
            this.characterCreator = characterCreator;
            this.poseMap = poseMap;
            this.localizer = localizer;
        }

        public string GetDefaultPose(string characterId)
        {
            var characterMeta = characterLibrary.Metas.OfType<IPhotographicCharacterMeta>().First(characterMeta => characterMeta.Id.Equals(characterId, System.StringComparison.OrdinalIgnoreCase));
            // The default pose is read from the created character, so a full character is built
            // from the matching photographic meta just to read one id.
            var character = (IPhotographicCharacter)characterCreator.Create(characterMeta);
            return character.DefaultPose.Id;
        }

        public IEnumerable<string> GetPoses(string characterId)
        {
            var characterMeta = characterLibrary.Metas.OfType<IPhotographicCharacterMeta>().First(characterMeta => characterMeta.Id.Equals(characterId, System.StringComparison.OrdinalIgnoreCase));

            // ToList gives the caller a snapshot of pose ids taken from the meta, without creating
            // the character.
            return characterMeta.Poses.Select(pose => pose.Id)
                                      .ToList();
        }

        public string GetName(string characterId)
        {
            // Unlike the other lookups, this searches all metas, not only photographic ones, and
            // localizes the meta's Name.
            var characterMeta = characterLibrary.Metas.First(characterMeta => characterMeta.Id.Equals(characterId, System.StringComparison.OrdinalIgnoreCase));
            return localizer.GetLocalization(characterMeta.Name);
        }

        public string GetName(CropType cropType)
        {
            return localizer.GetLocalization(cropType.GetLocalizationKey(false));
        }

        public IEnumerable<System.Tuple<string, string>> GetFilters(string characterId, string poseId)
        {
            var characterMeta = characterLibrary.Metas.OfType<IPhotographicCharacterMeta>().First(characterMeta => characterMeta.Id.Equals(characterId, System.StringComparison.OrdinalIgnoreCase));
            // The pose id is matched case-sensitively here, and a missing pose yields null instead
            // of throwing.
            var poseMeta = characterMeta.Poses.FirstOrDefault(pose => pose.Id == poseId);
            if (poseMeta == null) return null;
            // Each pair holds the filter's Name as is and the localized text of its Value.
            return poseMeta.Filters.Select(filter => System.Tuple.Create(filter.Name, localizer.GetLocalization(filter.Value))).ToList();
        }

        public CropType? GetLegacyCropType(string poseId)
        {
            // Only the Headshot and Torso file name suffixes are recognized, compared ordinally;
            // any other ending gives null.
            if (poseId.EndsWith(CropType.Headshot.GetFileNameSuffix(), System.StringComparison.Ordinal)) return CropType.Headshot;
            if (poseId.EndsWith(CropType.Torso.GetFileNameSuffix(), System.StringComparison.Ordinal)) return CropType.Torso;
            return null;
        }

        public RectangleF GetCropRectangle(string characterId, string poseId, CropType cropType)
        {
            var characterMeta = characterLibrary.Metas.OfType<IPhotographicCharacterMeta>().First(characterMeta => characterMeta.Id.Equals(characterId, System.StringComparison.OrdinalIgnoreCase));
            var character = (IPhotographicCharacter)characterCreator.Create(characterMeta);
            // Here the pose id matches case-insensitively; a crop type other than Headshot or
            // Torso reaches the default branch and throws.
            var pose = character.Poses.First(characterPose => characterPose.Id.Equals(poseId, System.StringComparison.OrdinalIgnoreCase));
            switch(cropType)
            {
                case CropType.Headshot:
                    return pose.Headshot;
                case CropType.Torso:
                    return pose.Torso;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(cropType));
            }
        }
    }
}
