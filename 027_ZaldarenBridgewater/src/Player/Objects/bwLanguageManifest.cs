/*
 * Top-level manifest for one language: its code and text direction, one entry per slide giving
 * that slide's data path, a string table and an asset list. The populating constructor derives all
 * of this from the ILanguage and the given lists, which must be non-null. The slide list is
 * projected to bwLanguageManifestSlide entries and the assets are copied into a new List.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Translation;
using Newtonsoft.Json;

using Zaldaren.Bridgewater.Frame;
namespace Zaldaren.Bridgewater.Player.Objects
{
	public sealed class bwLanguageManifest : bwInfiniteLifetimeMarshalByRefObject
	{
		public const string XML_NODE_NAME = "manifest";

		[System.Xml.Serialization.XmlAttribute("langCode")]
		[JsonProperty(PropertyName = "langCode")]
		public string LanguageCode { get; set; } = string.Empty;

		[System.Xml.Serialization.XmlAttribute("textDirection")]
		[JsonProperty(PropertyName = "textDirection")]
		public eTextDirection TextDirection { get; set; } = eTextDirection.ltr;

		[System.Xml.Serialization.XmlArray("slides")]
		[System.Xml.Serialization.XmlArrayItem(typeof(bwLanguageManifestSlide), ElementName = bwLanguageManifestSlide.XML_NODE_NAME)]
		public List<bwLanguageManifestSlide> Slides { get; set; }

		[System.Xml.Serialization.XmlElement("stringTable")]
		[JsonProperty(PropertyName = "stringTable")]
		public bwLanguageStringTable Strings { get; set; }

        [System.Xml.Serialization.XmlElement("assetlib")]
        [JsonProperty(PropertyName = "assetLib")]
        public List<bwAsset> Assets { get; set; }

		public bwLanguageManifest() { }

		public bwLanguageManifest(ILanguage language, IList<bwSlide> slides, IList<bwLanguageString> strings, IList<bwAsset> assets)
		{
			LanguageCode = language.Name;
			TextDirection = language.IsRightToLeft ? eTextDirection.rtl : eTextDirection.ltr;
			Slides = slides.Select(slide => new bwLanguageManifestSlide(language, slide)).ToList();
			// The string table is named with this class's XML node name, manifest, where
			// bwLanguageSlideData names its table after the slide id.
			Strings = new bwLanguageStringTable(XML_NODE_NAME, strings);
			Assets = assets.ToList();
		}
	}
}
