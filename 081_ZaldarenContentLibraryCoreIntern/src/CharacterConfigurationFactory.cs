/*
 * Creates a configuration object for each of the two character kinds. It passes the caller's
 * arguments unchanged to the matching illustrated or photographic configuration constructor and
 * does not validate them.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class CharacterConfigurationFactory : ICharacterConfigurationFactory
    {
        public IIllustratedCharacterConfiguration CreateIllustrated(string characterId,
                                                                    IllustratedCharacterExpression expression,
                                                                    IllustratedCharacterPose pose,
                                                                    IllustratedCharacterPerspective perspective)
        {
            return new IllustratedCharacterConfiguration(characterId, expression, pose, perspective);
        }
        /// <summary>
        /// A photographic configuration is chosen by a single pose Id string. An illustrated one
        /// instead combines separate expression, pose and perspective values.
        /// </summary>
        public IPhotographicCharacterConfiguration CreatePhotographic(string characterId, string poseId)
        {
            return new PhotographicCharacterConfiguration(characterId, poseId);
        }
    }
}
