using System;
using System.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Provides models for photographic characters.
    /// </summary>
    [Serializable]
    public sealed class PhotographicCharacterConfiguration : SerializableBase, IPhotographicCharacterConfiguration
    {
        /// <inheritdoc />
        public CharacterType CharacterType => CharacterType.Photographic;

        /// <inheritdoc />
        public string CharacterId { get; private set; }

        /// <inheritdoc />
        public string PoseId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PhotographicCharacterConfiguration"/> class.
        /// </summary>
        /// <param name="photographicCharacterConfiguration">Character configuration.</param>
        public PhotographicCharacterConfiguration(IPhotographicCharacterConfiguration photographicCharacterConfiguration)
        {
            // Only the two ids are copied; CharacterType is fixed to Photographic and is not taken
            // from the source.
            CharacterId = photographicCharacterConfiguration.CharacterId;
            PoseId = photographicCharacterConfiguration.PoseId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PhotographicCharacterConfiguration"/> class.
        /// </summary>
        /// <param name="characterId">Character identifier.</param>
        /// <param name="poseId">Pose identifier.</param>
        public PhotographicCharacterConfiguration(string characterId, string poseId)
        {
            // Either id may be null here; nothing is validated.
            CharacterId = characterId;
            PoseId = poseId;
        }

        /// <summary>
        /// Constructor used for serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private PhotographicCharacterConfiguration(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // no-op
        }
    }
}
