/*
 * Base for a character shape's configuration: it holds the character id, the name and the owning
 * shape, while subclasses supply CharacterType, Render and the serialization factory. XML and
 * binary reads deserialize a separate instance through that factory and Copy its values into this
 * one. Equality and hashing use only the character id. Setting Name through the property notifies
 * the owning shape so its displayed name refreshes.
 */
#region
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;
using static Zaldaren.ThreeSixty.Facade.Factory;
#endregion
namespace Zaldaren.Design.Characters
{
    internal abstract class CharacterShapeConfiguration : HistoryCollectionItem, ICharacterShapeConfiguration
    {
        protected ICharacterShape characterShape;
        protected string characterId;
        string characterName;
        /// <summary>
        /// Initialized from the shared CharacterFactory; only the first constructor replaces it, so
        /// the other constructors keep that value.
        /// </summary>
        protected readonly ICharacterFactory characterFactory = CharacterFactory;

        public abstract CharacterType CharacterType { get; }

        public string CharacterId => characterId;

        public string Name
        {
            get { return characterName; }
            // Only this setter notifies the shape; the constructors and Copy write characterName
            // directly and send no notification.
            protected set
            {
                characterName = value;
                characterShape?.UpdateName();
            }
        }

        public virtual bool Publish3X => false;

        protected abstract ISerializationFactory<ICharacterShapeConfiguration> SerializationFactory { get; }

        protected CharacterShapeConfiguration(ICharacterFactory characterFactory, ICharacterShape characterShape, string characterId, string characterName)
        {
            this.characterFactory = characterFactory;
            this.characterShape = characterShape;
            this.characterId = characterId;
            this.characterName = characterName;
        }

        protected CharacterShapeConfiguration(ICharacterShape characterShape, XElement xElement, IXContext xContext)
            : base(xElement, xContext)
        {
            this.characterShape = characterShape;
        }

        protected CharacterShapeConfiguration(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        { }

        /// <summary>
        /// The owning shape is not copied, so the new owner must call SetCharacterShape, as the
        /// CharacterShape copy constructor does.
        /// </summary>
        protected CharacterShapeConfiguration(CharacterShapeConfiguration other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            characterId = other.characterId;
            characterName = other.characterName;
        }
        
        public override XElement CreateXElement(IXWriter xWriter)
        {
            XElement xElement = base.CreateXElement(xWriter);
            SerializationFactory.CreateSerializer().Serialize(this, new XSerializationContext(xElement, xWriter));
            return xElement;
        }

        public override void ReadXElement(XElement xElement, IXContext xContext)
        {
            base.ReadXElement(xElement, xContext);
            // The deserializer produces a separate instance whose values are copied into this one,
            // keeping this object's identity and owner.
            Copy(SerializationFactory.CreateDeserializer(xContext).Deserialize(
                new XDeserializationContext(xElement, xContext)));
        }

        public override void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
        {
            base.GetObjectData(serializationInfo, streamingContext);
            SerializationFactory.CreateSerializer().Serialize(this, new SerializationContext(serializationInfo));
        }

        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);
            Copy(SerializationFactory.CreateDeserializer(DeserializableFactory.Create(context)).Deserialize(
                new DeserializationContext(info)));
        }
        
        public void SetCharacterShape(ICharacterShape newCharacterShape)
        {
            this.characterShape = newCharacterShape;
        }
        
        public virtual void Reset()
        {
        }

        /// <summary>
        /// The base copies only id and name; subclasses add their own fields by overriding.
        /// </summary>
        public virtual void Copy(ICharacterShapeConfiguration characterConfiguration)
        {
            characterId = characterConfiguration.CharacterId;
            characterName = characterConfiguration.Name;
        }
        
        public abstract Stream Render();

        public override int GetHashCode()
        {
            // Hashing uses the id only, matching Equals, so configurations of one character with
            // different poses share a hash.
            return CharacterId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ICharacterShapeConfiguration);
        }

        /// <summary>
        /// Two configurations are equal whenever their character ids match, regardless of subclass
        /// settings, unless a subclass overrides this.
        /// </summary>
        public virtual bool Equals(ICharacterShapeConfiguration other)
        {
            return other is not null && characterId == other.CharacterId; 
        }
    }
}
