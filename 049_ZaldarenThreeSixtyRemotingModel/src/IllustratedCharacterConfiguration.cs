using System;
using System.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Provides models for illustrated characters.
    /// </summary>
    [Serializable]
    public sealed class IllustratedCharacterConfiguration : SerializableBase, IIllustratedCharacterConfiguration
    {
        /// <inheritdoc />
        public CharacterType CharacterType => CharacterType.Illustrated;

        /// <inheritdoc />
        public string CharacterId { get; private set; }

        /// <inheritdoc />
        public IllustratedCharacterExpression Expression { get; private set; }

        /// <inheritdoc />
        public IllustratedCharacterPose Pose { get; private set; }

        /// <inheritdoc />
        public IllustratedCharacterPerspective Perspective { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="IllustratedCharacterConfiguration"/> class.
        /// </summary>
        /// <param name="illustratedCharacterConfiguration">Character configuration.</param>
        public IllustratedCharacterConfiguration(IIllustratedCharacterConfiguration illustratedCharacterConfiguration)
        {
            CharacterId = illustratedCharacterConfiguration.CharacterId;
            Expression = illustratedCharacterConfiguration.Expression;
            Pose = illustratedCharacterConfiguration.Pose;
            Perspective = illustratedCharacterConfiguration.Perspective;
        }

        /// <summary>
        /// Constructor used for serialization.
        /// </summary>
        private IllustratedCharacterConfiguration(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // no-op
        }
    }
}
