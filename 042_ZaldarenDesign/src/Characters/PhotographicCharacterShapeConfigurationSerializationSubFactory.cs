/*
 * Hands out serializers for photographic configurations, passing along the shape, configuration
 * factory and character factory it was built with. Each call creates a new serializer. The
 * deserializer is that same kind of object cast to the deserializer interface, and a request for a
 * legacy deserializer is refused.
 */
using System;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Characters;

internal sealed class PhotographicCharacterShapeConfigurationSerializationSubFactory
    : ISerializationSubFactory<ICharacterShapeConfiguration>
{
    private readonly ICharacterShape characterShape;

    private readonly ICharacterShapeConfigurationFactory characterShapeConfigurationFactory;

    private readonly ICharacterFactory charaterFactoryFunc;

    public PhotographicCharacterShapeConfigurationSerializationSubFactory(ICharacterShape characterShape,
        ICharacterShapeConfigurationFactory characterShapeConfigurationFactory, ICharacterFactory charaterFactoryFunc)
    {
        this.characterShape = characterShape;
        this.characterShapeConfigurationFactory = characterShapeConfigurationFactory;
        this.charaterFactoryFunc = charaterFactoryFunc;
    }

    public ISerializer<ICharacterShapeConfiguration> CreateSerializer()
    {
        return new PhotographicCharacterShapeConfigurationSerializer(characterShape,
            characterShapeConfigurationFactory, charaterFactoryFunc);
    }

    public IDeserializer<ICharacterShapeConfiguration> CreateDeserializer()
    {
        // A fresh serializer is returned as the deserializer, so reading and writing go through
        // the same class; the cast throws if that class does not implement IDeserializer.
        return (IDeserializer<ICharacterShapeConfiguration>)CreateSerializer();
    }

    public IDeserializer<ICharacterShapeConfiguration> CreateLegacyDeserializer()
    {
        // Photographic configurations have no legacy reader here, and callers receive
        // NotSupportedException.
        throw new NotSupportedException();
    }
}
