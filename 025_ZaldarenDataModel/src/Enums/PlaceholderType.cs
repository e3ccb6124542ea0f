using Zaldaren.Attributes;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
	/// <summary>
	/// Enum representing the placeholder type.
	/// </summary>
	[LocalizableDescription("Zaldaren.Design.Shapes.PlaceholderTypeInfo, Zaldaren.Design")]
	public enum PlaceholderType
	{
		/// <summary>
		/// No placeholder type.
		/// </summary>
		[XmlEnum("none")]
		None = 0,

		/// <summary>
		/// Title placeholder type.
		/// </summary>
		[XmlEnum("title")]
		Title = 1,

		/// <summary>
		/// Subtitle placeholder type.
		/// </summary>
		[XmlEnum("subTitle")]
		Subtitle = 2,

		/// <summary>
		/// Body placeholder type.
		/// </summary>
		[XmlEnum("body")]
		Body = 3,

		/// <summary>
		/// Content placeholder type.
		/// </summary>
		[XmlEnum("content")]
		Content = 4,

		/// <summary>
		/// Text placeholder type.
		/// </summary>
		[XmlEnum("text")]
		Text = 5,

		/// <summary>
		/// Picture placeholder type.
		/// </summary>
		[XmlEnum("pic")]
		Picture = 6,

		/// <summary>
		/// Decision placeholder type.
		/// </summary>
		[XmlEnum("dcsn")]
		Decision = 9,

		/// <summary>
		/// Flash placeholder type.
		/// </summary>
		[XmlEnum("fla")]
		Flash = 10,

		/// <summary>
		/// Web Object placeholder type.
		/// </summary>
		[XmlEnum("web")]
		WebObject = 11,

		/// <summary>
		/// Custom placeholder type.
		/// </summary>
		[XmlEnum("cstm")]
		Custom = 12,

		/// <summary>
		/// Movie placeholder type.
		/// </summary>
		[XmlEnum("mov")]
		Movie = 13,

		/// <summary>
		/// Character placeholder type.
		/// </summary>
		[XmlEnum("cha")]
		Character = 14,

		/// <summary>
		/// Stock Photo placeholder type.
		/// </summary>
		[XmlEnum("stockPhoto")]
		StockPhoto = 15,

		/// <summary>
		/// Stock Video placeholder type.
		/// </summary>
		[XmlEnum("stockVideo")]
		StockVideo = 16,

		/// <summary>
		/// Stock Media placeholder type.
		/// </summary>
		[XmlEnum("stockMedia")]
		StockMedia = 17,

		/// <summary>
		/// AI Picture placeholder type.
		/// </summary>
		[XmlEnum("aiPicture")]
		AiPicture = 19,

		/// <summary>
		/// Media Library placeholder type.
		/// </summary>
		[XmlEnum("mediaLibrary")]
		MediaLibrary = 20,

		/// <summary>
		/// AI Text placeholder type.
		/// </summary>
		[XmlEnum("aiText")]
		AiText = 21
	}
}
