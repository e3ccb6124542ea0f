/*
 * Shared base for character shape configuration serializers. It writes and reads the character id
 * and name in both the value format and the XML attribute format, and subclasses supply the rest
 * of deserialization. On read, the stored id is passed through the character factory's character
 * map. The stored name is kept only for characters the library reports as unpublished; published
 * characters get their current name from the illustrated or photographic factory. GetCharacterName
 * takes the id it uses for the published check and the name lookup as an argument.
 */
using System;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Characters;

internal abstract class CharacterShapeConfigurationSerializer
(
    ICharacterShape characterShape,
    ICharacterShapeConfigurationFactory characterShapeConfigurationFactory,
    ICharacterFactory characterFactory
)
    : ISerializer<ICharacterShapeConfiguration>, 
        IDeserializer<ICharacterShapeConfiguration>
{
    /// <summary>
    /// The same keys serve as value names and as XML attribute names, which keeps the two formats
    /// aligned.
    /// </summary>
    private const string CharacterIdSerializationName = "characterId";
    private const string CharacterNameSerializationName = "characterName";

    /// <summary>
    /// Protected so subclasses can build configurations from what is read here.
    /// </summary>
    protected readonly ICharacterShape characterShape = characterShape;
    protected readonly ICharacterShapeConfigurationFactory characterShapeConfigurationFactory = characterShapeConfigurationFactory;
    private readonly ICharacterFactory characterFactory = characterFactory;

    public abstract ICharacterShapeConfiguration Deserialize(IDeserializationContext deserializationContext);
    public abstract ICharacterShapeConfiguration Deserialize(IXDeserializationContext deserializationContext);

    /// <summary>
    /// Virtual so subclasses can add their own values; an override must call this base for the id
    /// and name to be written.
    /// </summary>
    public virtual void Serialize(ICharacterShapeConfiguration source, ISerializationContext serializationContext)
    {
        serializationContext.AddValue(CharacterIdSerializationName, source.CharacterId);
        serializationContext.AddValue(CharacterNameSerializationName, source.Name);
    }

    public virtual void Serialize(ICharacterShapeConfiguration source, IXSerializationContext serializationContext)
    {
        serializationContext.AddAttribute(CharacterIdSerializationName, source.CharacterId);
        serializationContext.AddAttribute(CharacterNameSerializationName, source.Name);
    }

    protected string GetCharacterId(IDeserializationContext deserializationContext)
    {
        var characterId = deserializationContext.GetString(CharacterIdSerializationName);
        // A configuration saved with an id that the map translates is restored with the translated
        // id.
        return characterFactory.CharacterMap.Map(characterId);
    }

    protected string GetCharacterId(IXDeserializationContext deserializationContext)
    {
        var characterId = (string) deserializationContext.GetAttribute(CharacterIdSerializationName);
        return characterFactory.CharacterMap.Map(characterId);
    }

    protected string GetCharacterName(IDeserializationContext deserializationContext, string characterId, CharacterType characterType)
    {
        var characterName = deserializationContext.GetString(CharacterNameSerializationName);
        return GetCharacterName(characterName, characterId, characterType);
    }

    protected string GetCharacterName(IXDeserializationContext deserializationContext, string characterId, CharacterType characterType)
    {
        var characterName = (string) deserializationContext.GetAttribute(CharacterNameSerializationName);
        return GetCharacterName(characterName, characterId, characterType);
    }

    /// <summary>
    /// For an unpublished id, the name read from storage is returned unchanged. For a published id,
    /// the stored name is ignored and the name comes from the type's factory, so a renamed
    /// published character shows its current name.
    /// </summary>
    private string GetCharacterName(string deserializedCharacterName, string characterId, CharacterType characterType)
    {
        switch (characterType)
        {
            case CharacterType.Illustrated:
                if (!characterFactory.Library.IsPublished(characterId))
                {
                    return deserializedCharacterName;
                }

                return characterFactory.IllustratedCharacterFactory.GetName(characterId);

            case CharacterType.Photographic:
                if (!characterFactory.Library.IsPublished(characterId))
                {
                    return deserializedCharacterName;
                }

                return characterFactory.PhotographicCharacterFactory.GetName(characterId);

            default:
                // Unknown character types are rejected, naming the parameter.
                throw new ArgumentOutOfRangeException(nameof(characterType));
        }
    }
}
