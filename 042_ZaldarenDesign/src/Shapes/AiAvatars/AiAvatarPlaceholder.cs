using System;
using Zaldaren.Design.Ai.Avatars;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Drawing;
using Zaldaren.Design.ErrorList;
using Zaldaren.Design.Properties;
using Zaldaren.Globalization;
using Zaldaren.Runtime;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.AiAvatars
{
	/// <summary>
	/// Picture-based placeholder for an AI avatar; its only state beyond the picture is
	/// AvatarMedia, which names the shape and is carried through XML, binary serialization and
	/// cloning.
	/// </summary>
	[Serializable]
	public class AiAvatarPlaceholder : Picture, IAiAvatarPlaceholder
	{
		#region Nested Classes - XML

		public const string LocalName = "aiAvatar";

		#endregion

		#region Methods

		#region IItemInitialize

		public void InitializeOnSlide(ISlideBase slide, System.Drawing.Image image) => Initialize(slide, image);

		#endregion

		#region ISerializable

		#region ReadWriteXElement

		/// <summary>
		/// Reads the value of this item from the specified <see cref="XElement"/> for Xml serialization.
		/// </summary>
		/// <param name="element">The <see cref="XElement"/> from which to read. This will not be null.</param>
		public override void ReadXElement(XElement element, IXContext context)
		{
			base.ReadXElement(element, context);
			// Base state is read first; when the element holds no avatar media, the value already
			// held is kept rather than cleared to null.
			AvatarMedia = AiAvatarMedia.ReadXElement(element) ?? AvatarMedia;
		}

		/// <summary>
		/// Writes this item to the specified <see cref="XElement"/> for serialization.
		/// </summary>
		public override XElement CreateXElement(IXWriter writer)
		{
			var newElement = base.CreateXElement(writer);
			// A placeholder without media writes only the picture element, so reading it back
			// keeps AvatarMedia null.
			if (AvatarMedia != null)
				newElement.Add(AiAvatarMedia.CreateXElement(AvatarMedia));
			return newElement;
		}

		#endregion

		/// <summary>
		/// Called by the <see cref="BinaryFormatter"/> when serializing a <see cref="ISerializable"/> object.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			AiAvatarMedia.GetObjectData(info, AvatarMedia);
		}
		protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
		{
			// Entries the picture base recognises are claimed first; only the rest are offered to
			// the media reader, and unclaimed entries return false.
			if (base.SetObjectData(entry, c, context))
				return true;

			if (AiAvatarMedia.SetObjectData(entry, out var media))
			{
				AvatarMedia = media;
				return true;
			}

			return false;
		}

		#endregion

		#region ICloneable

		public AiAvatarPlaceholder()
		{

		}

		public AiAvatarPlaceholder(AiAvatarPlaceholder other, CopyOptions copyOptions) : base(other, copyOptions)
		{
			// Media is cloned through ObjectCloner with the same copy options, so the copy's media
			// follows the same copy rules as the rest of the shape.
			AvatarMedia = ObjectCloner.CloneMember(other.AvatarMedia, copyOptions);
		}

		#endregion

		#endregion

		protected override XName XName => LocalName;

		protected override string DefaultTypeName => Zaldaren.Design.Properties.Resources.AiAvatarTypeName;

		protected override string DefaultName => Zaldaren.Design.Properties.Resources.AiAvatarTypeName;

		/// <summary>
		/// The placeholder stands where the avatar's video will be; it never holds a video itself.
		/// </summary>
		public bool HasVideoAsset => false;

		/// <summary>
		/// Shows the avatar's name from its media when one is available, falling back to the
		/// picture's own name.
		/// </summary>
		public override string DisplayName => AiAvatarVideo.NameFromMedia(AvatarMedia) ?? base.DisplayName;

		public override string Name
		{
			// Reads prefer the media's name, so a name set here shows only while the media yields
			// no name.
			get => AiAvatarVideo.NameFromMedia(AvatarMedia) ?? base.Name;
			set => base.Name = value;
		}

		public IAiAvatarMedia AvatarMedia { get; set; }

		#region Constructors

		public AiAvatarPlaceholder(XElement xelement, IXContext context) : base(xelement, context)
		{
		}
		protected AiAvatarPlaceholder(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		#endregion
	}
}
