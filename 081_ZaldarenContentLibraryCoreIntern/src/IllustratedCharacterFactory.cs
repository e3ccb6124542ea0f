/*
 * Supplies the choices for illustrated characters (expressions, and poses per perspective) and
 * their display names. Every name goes through the localizer as a key. A character's name is found
 * by looking its id up in the character library's metas.
 */
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class IllustratedCharacterFactory : IIllustratedCharacterFactory
    {
        private readonly ICharacterLibrary characterLibrary;
        private readonly ILocalizer localizer;

        public bool IsValid => localizer.IsValid;

        /// <summary>
        /// A new parser is created on every access.
        /// </summary>
        public IIllustratedCharacterFileNameParser FileNameParser => new IllustratedCharacterFileNameParser();

        public IllustratedCharacterFactory(ICharacterLibrary characterLibrary, ILocalizer localizer)
        {
            this.characterLibrary = characterLibrary;
            this.localizer = localizer;
        }

        public IEnumerable<IllustratedCharacterExpression> GetExpressions() => Enum.GetValues(typeof(IllustratedCharacterExpression)).Cast<IllustratedCharacterExpression>().ToList();

        /// <summary>
        /// Only poses whose SupportsRendered is true for the given perspective are listed, and the
        /// result is materialized as a list.
        /// </summary>
        public IEnumerable<IllustratedCharacterPose> GetPoses(IllustratedCharacterPerspective perspective) => Enum.GetValues(typeof(IllustratedCharacterPose)).Cast<IllustratedCharacterPose>().Where((pose) => pose.SupportsRendered(perspective)).ToList();

        /// <summary>
        /// The id match ignores case. If no meta has the id, First throws. The meta's Name is used
        /// as a localization key, not as display text.
        /// </summary>
        public string GetName(string characterId) => localizer.GetLocalization(characterLibrary.Metas.First((characterMeta) => characterMeta.Id.Equals(characterId, StringComparison.OrdinalIgnoreCase)).Name);

        /// <summary>
        /// The localized format receives the character name as {0}, the expression as {1} and the
        /// pose as {2}. The perspective is not part of the result.
        /// </summary>
        public string GetName(IIllustratedCharacterConfiguration illustratedCharacterConfiguration, CropType cropType) => string.Format(CultureInfo.CurrentCulture, localizer.GetLocalization("IllustratedCharacterConfigurationNameFormat"), GetName(illustratedCharacterConfiguration.CharacterId), GetName(illustratedCharacterConfiguration.Expression), GetName(illustratedCharacterConfiguration.Pose, cropType));

        public string GetName(IllustratedCharacterExpression expression) => localizer.GetLocalization(expression.GetLocalizationKey());

        public string GetName(IllustratedCharacterPerspective perspective) => localizer.GetLocalization(perspective.GetLocalizationKey());

        /// <summary>
        /// The flag passed to GetLocalizationKey is true only for CropType.Circle, so only a circle
        /// crop can give the pose a different key.
        /// </summary>
        public string GetName(IllustratedCharacterPose pose, CropType cropType) => localizer.GetLocalization(pose.GetLocalizationKey(cropType == CropType.Circle));

        public string GetName(CropType cropType) => localizer.GetLocalization(cropType.GetLocalizationKey());
    }
}
