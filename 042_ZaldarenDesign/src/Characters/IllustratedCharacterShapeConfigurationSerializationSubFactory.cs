/*
 * Supplies the serializer for illustrated configurations, which also serves as the deserializer.
 * There is no legacy format for this variant, so asking for the legacy deserializer throws
 * NotSupportedException.
 */
using System;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Characters;

internal sealed class IllustratedCharacterShapeConfigurationSerializationSubFactory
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
        return new IllustratedCharacterShapeConfigurationSerializer(characterShape, characterShapeConfigurationFactory, characterFactory);
    }

    public IDeserializer<ICharacterShapeConfiguration> CreateDeserializer()
    {
        // The cast succeeds only if the serializer also implements the deserializer interface;
        // each call creates a new instance.
        return (IDeserializer<ICharacterShapeConfiguration>) CreateSerializer();
    }

    public IDeserializer<ICharacterShapeConfiguration> CreateLegacyDeserializer()
    {
        throw new NotSupportedException();
    }
}
