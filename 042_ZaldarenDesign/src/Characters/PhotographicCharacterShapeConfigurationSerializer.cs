/*
 * Reads and writes the photographic part of a character shape configuration in two formats: a
 * value-based context and an attribute-based X context. Both Serialize overloads let the base
 * class write first, then add the pose id and, only when set, the legacy crop type. Deserializing
 * reads the character id and resolves the character name. It maps the stored pose id through the
 * photographic pose map and hands everything to the configuration factory. Only the X path also
 * passes the ids through AdjustIncorrectCharacterIdIfNecessary, which can swap certain character
 * ids and replace a pose the character lacks.
 */
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

using System;
using System.Linq;

namespace Zaldaren.Design.Characters
{
    internal sealed class PhotographicCharacterShapeConfigurationSerializer : CharacterShapeConfigurationSerializer
    {
        #region Constants

        /// <summary>
        /// Key for the pose id, used as a value name or an attribute name depending on the format;
        /// reading and writing must use the same key.
        /// </summary>
        private const string PoseIdSerializationName = "poseId";
        /// <summary>
        /// Written only when the configuration carries a crop type, so readers must treat its
        /// absence as null.
        /// </summary>
        private const string LegacyCropTypeSerializationName = "legacyCropType";

        #endregion

        #region Fields

        /// <summary>
        /// Kept here as well as being passed to the base, because deserialization needs its pose
        /// map and library.
        /// </summary>
        private readonly ICharacterFactory characterFactory;

        #endregion

        #region Initialization

        public PhotographicCharacterShapeConfigurationSerializer
        (
            ICharacterShape characterShape,
            ICharacterShapeConfigurationFactory characterShapeConfigurationFactory,
            ICharacterFactory characterFactory
        )
            : base(characterShape, characterShapeConfigurationFactory, characterFactory)
        {
            this.characterFactory = characterFactory;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The pose id read from the context is translated by PoseMap.Map for the stored character
        /// before it reaches the factory. A missing legacy crop type comes back from TryGetValue as
        /// null. No id adjustment happens on this path.
        /// </summary>
        public override ICharacterShapeConfiguration Deserialize(IDeserializationContext deserializationContext)
        {
            string characterId = GetCharacterId(deserializationContext);
            CropType? legacyCropType = deserializationContext.TryGetValue<CropType>(LegacyCropTypeSerializationName);
            return this.characterShapeConfigurationFactory.Create
            (
                this.characterShape,
                characterId,
                GetCharacterName(deserializationContext, characterId, CharacterType.Photographic),
                this.characterFactory.PhotographicCharacterFactory.PoseMap.Map(characterId, deserializationContext.GetString(PoseIdSerializationName)),
                legacyCropType
            );
        }

        public override ICharacterShapeConfiguration Deserialize(IXDeserializationContext deserializationContext)
        {
            string characterId = GetCharacterId(deserializationContext);
            // The pose is mapped against the id as stored, before any adjustment, so the
            // adjustment works with the already mapped pose id.
            string poseId = this.characterFactory.PhotographicCharacterFactory.PoseMap.Map(characterId, (string)deserializationContext.GetAttribute(PoseIdSerializationName));
            // Workaround for a bug
            (characterId, poseId) = this.AdjustIncorrectCharacterIdIfNecessary(characterId, poseId);

            // The attribute is null when absent, giving a null crop type. Otherwise its Value goes
            // to Enum.Parse, which is case-sensitive and throws on a name that is not a CropType
            // member.
            var legacyCropType = deserializationContext.GetAttribute(LegacyCropTypeSerializationName);
            return this.characterShapeConfigurationFactory.Create
            (
                this.characterShape,
                characterId,
                GetCharacterName(deserializationContext, characterId, CharacterType.Photographic),
                poseId,
                legacyCropType != null ? (CropType?)Enum.Parse(typeof(CropType), legacyCropType.Value) : null
            );
        }

        /// <summary>
        /// The cast throws InvalidCastException for any configuration that is not photographic, so
        /// this serializer only works with photographic configurations.
        /// </summary>
        public override void Serialize(ICharacterShapeConfiguration source, ISerializationContext serializationContext)
        {
            base.Serialize(source, serializationContext);
            var typedSource = (IPhotographicCharacterShapeConfiguration)source;
            serializationContext.AddValue(PoseIdSerializationName, typedSource.PoseId);
            // Leaving the key out when unset keeps it absent on read, which both Deserialize
            // overloads turn back into null.
            if (typedSource.LegacyCropType.HasValue)
            {
                serializationContext.AddValue(LegacyCropTypeSerializationName, typedSource.LegacyCropType);
            }
        }

        /// <summary>
        /// Mirrors the value-based overload with attributes, so both formats carry the same keys.
        /// </summary>
        public override void Serialize(ICharacterShapeConfiguration source, IXSerializationContext serializationContext)
        {
            base.Serialize(source, serializationContext);
            var typedSource = (IPhotographicCharacterShapeConfiguration)source;
            serializationContext.AddAttribute(PoseIdSerializationName, typedSource.PoseId);
            if (typedSource.LegacyCropType.HasValue)
            {
                serializationContext.AddAttribute(LegacyCropTypeSerializationName, typedSource.LegacyCropType);
            }
        }

        // Maps character IDs that were published incorrectly to the intended character, and falls back to an
        // available pose when the serialized pose does not exist for the character.
        private (string CharacterId, string PoseId) AdjustIncorrectCharacterIdIfNecessary
        (
            string originalCharacterId,
            string originalPoseId
        )
        {
            // Returns a replacement for three known ids, compared case-insensitively. For example,
            // "photo-male-00012" with "photo-male-00040" published becomes "photo-male-00040" when
            // that character has the pose, and "photo-male-00041" when it does not. If
            // "photo-male-00040" is not published, "photo-male-00012" stays unchanged. Any other
            // id passes through.
            string AdjustForIncorrectlyMappedCharacterId
            (
                string characterId,
                string poseId
            )
            {
                // Male01 was never published, so override that to Matt (Business)
                if (string.Equals(characterId, "photo-male-00011", StringComparison.OrdinalIgnoreCase))
                {
                    return "photo-male-00040";
                }

                // Male02 is an incorrectly mapped asset so attempt to fix if possible. If the "Matt (Business)" asset is installed, map over to that if possible, otherwise send over to "Matt (Formal)"
                if (string.Equals(characterId, "photo-male-00012", StringComparison.OrdinalIgnoreCase) &&
                    characterFactory.Library.IsPublished("photo-male-00040")
                )
                {
                    if (!characterFactory.PhotographicCharacterFactory.GetPoses("photo-male-00040").Any(canidatePoseId => canidatePoseId.Equals(poseId, StringComparison.OrdinalIgnoreCase)))
                        return "photo-male-00041";
                    return "photo-male-00040";
                }

                if (string.Equals(characterId, "photo-male-00013", StringComparison.OrdinalIgnoreCase))
                {
                    return "photo-male-00041";
                }

                return characterId;
            }

            (string CharacterId, string PoseId) AdjustForMissingPhotographicPose
            (
                string characterId,
                string poseId
            )
            {
                // SingleOrDefault throws if two metas share the id ignoring case. A character that
                // is unknown, not photographic, or already has the pose is returned untouched;
                // only a missing pose goes further.
                var character = this.characterFactory.Library.Metas.SingleOrDefault(characterMeta => string.Equals(characterMeta.Id, characterId, StringComparison.OrdinalIgnoreCase)) as IPhotographicCharacterMeta;
                if (character == null || character.Poses.Any(pose => string.Equals(pose.Id, poseId, StringComparison.OrdinalIgnoreCase)))
                    return (characterId, poseId);
                
                // mapping for "Christian" to "Chris" was a bad historical one-many mapping decision, so fallback manually
                var christian = this.characterFactory.Library.Metas.SingleOrDefault(characterMeta => string.Equals(characterMeta.Id, "Christian", StringComparison.OrdinalIgnoreCase));
                // The cross-mapping below is tried only when both named metas exist and are
                // photographic. Every other branch falls back to the character's first pose, which
                // assumes at least one pose, since First throws on an empty list.
                var christianPhoto = christian as IPhotographicCharacterMeta;
                if (christianPhoto != null)
                {
                    var chris = this.characterFactory.Library.Metas.SingleOrDefault(characterMeta => string.Equals(characterMeta.Id, "Chris (Business)", StringComparison.OrdinalIgnoreCase));
                    var chrisPhoto = chris as IPhotographicCharacterMeta;
                    if (chrisPhoto != null)
                    {
                        // The id is compared ordinally here, unlike the case-insensitive lookups
                        // above. The switch happens only if the pose, mapped for the other
                        // character, exists there; that mapped pose id is then used.
                        if (characterId == christianPhoto.Id &&
                            chrisPhoto.Poses.Any(pose => string.Equals(pose.Id, this.characterFactory.PhotographicCharacterFactory.PoseMap.Map(chrisPhoto.Id, poseId), StringComparison.OrdinalIgnoreCase))
                        )
                        {
                            // "Christian" --> "Chris"
                            characterId = chrisPhoto.Id;
                            poseId = this.characterFactory.PhotographicCharacterFactory.PoseMap.Map(chrisPhoto.Id, poseId);
                        }
                        else if (characterId == chrisPhoto.Id && 
                                 christianPhoto.Poses.Any(pose => string.Equals(pose.Id, this.characterFactory.PhotographicCharacterFactory.PoseMap.Map(christianPhoto.Id, poseId), StringComparison.OrdinalIgnoreCase))
                        )
                        {
                            // "Chris" --> "Christian"
                            characterId = christianPhoto.Id;
                            poseId = this.characterFactory.PhotographicCharacterFactory.PoseMap.Map(christianPhoto.Id, poseId);
                        }
                        else
                        {
                            poseId = character.Poses.First().Id;
                        }
                    }
                    else
                    {
                        poseId = character.Poses.First().Id;
                    }
                }
                else
                {
                    poseId = character.Poses.First().Id;
                }

                return (characterId, poseId);
            }

            // Incorrect mapping fixes take precedence
            string possiblyCorrectedCharacterId = AdjustForIncorrectlyMappedCharacterId(originalCharacterId, originalPoseId);

            // Now double check it exists, otherwise fallback if needed
            return AdjustForMissingPhotographicPose(possiblyCorrectedCharacterId, originalPoseId);
        }

        #endregion
    }
}
