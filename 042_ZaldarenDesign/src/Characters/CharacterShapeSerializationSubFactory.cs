/*
 * Supplies the serializers for a character shape's configuration. The current format uses
 * CharacterShapeSerializer for both writing and reading, while the legacy format uses a separate
 * deserializer that also receives the character factory.
 */
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Characters;

internal sealed class CharacterShapeSerializationSubFactory
(
    ICharacterShape characterShape,
    ICharacterShapeConfigurationFactory characterShapeConfigurationFactory,
    ICharacterFactory characterFactory
) 
    : ISerializationSubFactory<ICharacterShapeConfiguration>
{
    private readonly ICharacterShape characterShape = characterShape;
    private readonly ICharacterShapeConfigurationFactory characterShapeConfigurationFactory = characterShapeConfigurationFactory;
    private readonly ICharacterFactory characterFactory = characterFactory;

    public ISerializer<ICharacterShapeConfiguration> CreateSerializer()
    {
        return new CharacterShapeSerializer(characterShape, characterShapeConfigurationFactory);
    }

    public IDeserializer<ICharacterShapeConfiguration> CreateDeserializer()
    {
        // The cast holds because CharacterShapeSerializer implements both interfaces; each call
        // creates a new instance.
        return (IDeserializer<ICharacterShapeConfiguration>) CreateSerializer();
    }

    public IDeserializer<ICharacterShapeConfiguration> CreateLegacyDeserializer()
    {
        return new LegacyCharacterShapeDeserializer(characterShape, characterShapeConfigurationFactory, characterFactory);
    }
}
