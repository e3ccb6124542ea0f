/*
 * Pairs a slide id with the path of that slide's per-language data script.
 */
using System.Diagnostics;
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Translation;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects
{
	public sealed class bwLanguageManifestSlide : bwInfiniteLifetimeMarshalByRefObject
	{
		public const string XML_NODE_NAME = "slide";

		[System.Xml.Serialization.XmlAttribute("slideId")]
		[JsonProperty(PropertyName = "slideId")]
		public string Id { get; set; } = string.Empty;

		[System.Xml.Serialization.XmlAttribute("path")]
		[JsonProperty(PropertyName = "path")]
		public string Path { get; set; } = string.Empty;

		public bwLanguageManifestSlide() { }

		public bwLanguageManifestSlide(ILanguage language, bwSlide slide)
		{
			// Checked only in debug builds; an empty id would give a path ending in a bare dash
			// before .js.
			Debug.Assert(!string.IsNullOrEmpty(slide.Id));

			Id = slide.Id;
			// For language fr and slide id 5abc this gives html5/data/js/fr/fr-5abc.js.
			Path = "html5/data/js/" + language.Name + "/" + language.Name + "-" + slide.Id + ".js";
		}
	}
}
