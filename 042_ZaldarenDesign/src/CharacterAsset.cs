/*
 * Stores a character's shape configuration as an asset and persists it through both XML elements
 * and SerializationInfo. Each path calls the base Asset logic first, so the element or info
 * already holds the common asset data. The configuration itself goes through a serializer or
 * deserializer from a SerializationFactory that is rebuilt on every access. After deserialization,
 * the character is reported to the character library as in use. Its accessible alt text falls back
 * to the project's name for the character.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Characters;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Facade;

namespace Zaldaren.Design;

[Serializable]
internal sealed class CharacterAsset : Asset, ICharacterAsset, IMutableCharacterAsset
{
    internal const string LocalName = "character";

    protected override XName XName => LocalName;

    [SerializationTestIgnore]
    private ICharacterShapeFactory? characterShapeFactory;

    public ICharacterShapeConfiguration Configuration { get; set; }

    /// <summary>
    /// A new factory is built on each access; the subfactory gets null as its first argument and
    /// takes its configuration and character factories from the lazily created
    /// CharacterShapeFactory and from Factory.
    /// </summary>
    private ISerializationFactory<ICharacterShapeConfiguration> SerializationFactory =>
        new SerializationFactory<ICharacterShapeConfiguration>(new CharacterShapeSerializationSubFactory(null!,
            CharacterShapeFactory.CharacterShapeConfigurationFactory, Factory.CharacterFactory));

    private ICharacterShapeFactory CharacterShapeFactory => characterShapeFactory ??= new CharacterShapeFactory();

    protected override string GetAccessibleShapeAltText()
    {
        var altText = base.GetAccessibleShapeAltText();
        // Blank or whitespace base alt text is replaced by the project's mapped name for
        // Configuration.Name; for example, empty text with a map entry yields that name.
        return string.IsNullOrWhiteSpace(altText)
            ? Assets.Project.CharacterNameMap[Configuration.Name]!
            : altText;
    }

    // Default constructor needed for deserialization.
    public CharacterAsset()
    {
    }

    // Copying constructor.
    public CharacterAsset(CharacterAsset other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        Configuration = ObjectCloner.CloneMember(other.Configuration, copyOptions, null)!;
    }

    public CharacterAsset(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    public override XElement CreateXElement(IXWriter xWriter)
    {
        var element = base.CreateXElement(xWriter);
        SerializationFactory.CreateSerializer()
            .Serialize(Configuration, new XSerializationContext(element, xWriter));
        return element;
    }

    public override void ReadXElement(XElement xElement, IXContext xContext)
    {
        base.ReadXElement(xElement, xContext);
        Configuration = SerializationFactory.CreateDeserializer(xContext)
            .Deserialize(new XDeserializationContext(xElement, xContext));
    }

    public override void OnDeserialization(object sender)
    {
        base.OnDeserialization(sender);
        // Reads Configuration.CharacterId, so Configuration must already have been set by the
        // preceding read.
        Factory.CharacterFactory.Library.NotifyInUse(Configuration.CharacterId);
    }

    private CharacterAsset(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public override void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
    {
        base.GetObjectData(serializationInfo, streamingContext);
        SerializationFactory.CreateSerializer()
            .Serialize(Configuration, new SerializationContext(serializationInfo));
    }

    public override void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.SetObjectData(info, context);
        Configuration = SerializationFactory.CreateDeserializer(DeserializableFactory.Create(context))
            .Deserialize(new DeserializationContext(info));
    }
}
