/*
 * Writes and reads a character shape's configuration as a whole. In the value format the
 * configuration is stored under one name and read back by type. In XML the configuration produces
 * its own element, and reading hands the context to the configuration factory, which picks the
 * variant from the child element it finds.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Characters;

internal sealed class CharacterShapeSerializer
(
    ICharacterShape characterShape,
    ICharacterShapeConfigurationFactory characterShapeConfigurationFactory
) 
    : ISerializer<ICharacterShapeConfiguration>, 
        IDeserializer<ICharacterShapeConfiguration>
{
    public const string ConfigurationSerializationName = "configuration";

    private readonly ICharacterShape characterShape = characterShape;
    private readonly ICharacterShapeConfigurationFactory characterShapeConfigurationFactory = characterShapeConfigurationFactory;

    public ICharacterShapeConfiguration Deserialize(IDeserializationContext deserializationContext)
    {
        return deserializationContext.GetValue<ICharacterShapeConfiguration>(ConfigurationSerializationName);
    }

    public ICharacterShapeConfiguration Deserialize(IXDeserializationContext deserializationContext)
    {
        // The shape given at construction becomes the owner of the rebuilt configuration.
        return characterShapeConfigurationFactory.Create(characterShape, deserializationContext);
    }

    public void Serialize(ICharacterShapeConfiguration source, ISerializationContext serializationContext)
    {
        serializationContext.AddValue(ConfigurationSerializationName, source);
    }

    public void Serialize(ICharacterShapeConfiguration source, IXSerializationContext serializationContext)
    {
        // The configuration builds its own element, so its variant decides the content.
        var xElement = source.CreateXElement(serializationContext.Writer, null);
        serializationContext.AddElement(xElement);
    }
}
