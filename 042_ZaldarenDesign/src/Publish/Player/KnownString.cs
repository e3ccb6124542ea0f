/*
 * One known string entry is read from the XML attributes id, description, value and products, and
 * every one of them defaults to an empty string.
 */
using System.Xml.Serialization;
using Zaldaren.Globalization;
using System;

namespace Zaldaren.Design.Publish.Player
{
	[Serializable]
	[XmlRoot("string")]
	public sealed class KnownString
	{
		string id = string.Empty;
		[XmlAttribute("id")]
		public string Id
		{
			get { return id; }
			set { id = value; }
		}

		string description = string.Empty;
		[XmlAttribute("description")]
		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		string textvalue = string.Empty;
		/// <summary>
		/// The XML attribute "value" is stored in the textvalue field behind Value.
		/// </summary>
		[XmlAttribute("value")]
		public string Value
		{
			get { return textvalue; }
			set { textvalue = value; }
		}

		string products = string.Empty;
		[XmlAttribute("products")]
		public string Products
		{
			get { return products; }
			set { products = value; }
		}
	}
}
