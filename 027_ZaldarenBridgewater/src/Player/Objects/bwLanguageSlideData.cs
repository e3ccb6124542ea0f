/*
 * Per-slide, per-language data: the language code, text direction, a string table named after the
 * slide id, and the slide's timelines.
 */
using System.Collections.Generic;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Translation;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects
{
	public sealed class bwLanguageSlideData : bwInfiniteLifetimeMarshalByRefObject
	{
		public const string XML_NODE_NAME = "slide";

		[System.Xml.Serialization.XmlAttribute("langCode")]
		[JsonProperty(PropertyName = "langCode")]
		public string LanguageCode { get; set; } = string.Empty;
		
		[System.Xml.Serialization.XmlAttribute("textDirection")]
		[JsonProperty(PropertyName = "textDirection")]
		public eTextDirection TextDirection { get; set; } = eTextDirection.ltr;

		[System.Xml.Serialization.XmlElement("stringTable")]
		[JsonProperty(PropertyName = "stringTable")]
		public bwLanguageStringTable Strings { get; set; }

		[System.Xml.Serialization.XmlElement("timelines")]
		[JsonProperty(PropertyName = "timelines")]
		public List<bwLanguageTimeline> Timelines { get; set; } = new List<bwLanguageTimeline>();

		public bwLanguageSlideData() { }

		public bwLanguageSlideData(bwSlideBase slide, ILanguage language, IList<bwLanguageString> strings, List<bwLanguageTimeline> timelines)
		{
			LanguageCode = language.Name;
			Strings = new bwLanguageStringTable(slide.Id, strings);
			Timelines = timelines;
			TextDirection = language.IsRightToLeft ? eTextDirection.rtl : eTextDirection.ltr;
		}
	}
}
