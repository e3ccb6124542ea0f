/*
 * Wraps the character configuration factory for remoting: each create call builds the
 * configuration in-process, then wraps the result in a Remoting.Model type so it can be returned
 * across the boundary.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class CharacterConfigurationFactory : MarshalByRefObject, ICharacterConfigurationFactory
    {
        private readonly ThreeSixty.Model.ICharacterConfigurationFactory characterConfigurationFactory;

        public CharacterConfigurationFactory(ThreeSixty.Model.ICharacterConfigurationFactory characterConfigurationFactory)
        {
            this.characterConfigurationFactory = characterConfigurationFactory;
        }

        /// <summary>
        /// The four arguments go through unchanged, and this wrapper checks none of them; it only
        /// converts the configuration that comes back.
        /// </summary>
        public IIllustratedCharacterConfiguration
            CreateIllustrated(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective) =>
            new Remoting.Model.IllustratedCharacterConfiguration(
                characterConfigurationFactory.CreateIllustrated(characterId, expression, pose, perspective));

        public IPhotographicCharacterConfiguration CreatePhotographic(string characterId, string poseId) => 
            new Remoting.Model.PhotographicCharacterConfiguration(
                characterConfigurationFactory.CreatePhotographic(characterId, poseId));
    }
}
