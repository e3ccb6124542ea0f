/*
 * Describes one output language by its code, text direction and manifest path, and implements
 * ILanguage on top of the code. Display names and ISO names are derived on each read from a
 * CultureInfo that CultureInfoFactory gives for the code. Comparison, equality and hashing all use
 * the code without regard to case, so any ILanguage with the same name compares equal.
 */
using System;
using System.Globalization;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Translation;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects
{
	public sealed class bwLanguage : bwInfiniteLifetimeMarshalByRefObject, ILanguage
	{
		public const string XML_NODE_NAME = "language";

		[System.Xml.Serialization.XmlAttribute("langCode")]
		[JsonProperty(PropertyName = "langCode")]
		public string LanguageCode { get; set; } = string.Empty;

		[System.Xml.Serialization.XmlAttribute("textDirection")]
		[JsonProperty(PropertyName = "textDirection")]
		public eTextDirection TextDirection { get; set; } = eTextDirection.ltr;

		[System.Xml.Serialization.XmlAttribute("manifestPath")]
		[JsonProperty(PropertyName = "manifestPath")]
		public string ManifestPath { get; set; } = string.Empty;

		public bwLanguage()
		{
		}

		/// <summary>
		/// The manifest path is built from the code, so code fr gives
		/// html5/data/js/fr/fr-manifest.js, which follows the same folder layout as the per-slide
		/// paths in bwLanguageManifestSlide.
		/// </summary>
		public bwLanguage(string strLangCode, bool isDefault, bool isRTL)
		{
			LanguageCode = strLangCode;
			IsRightToLeft = isRTL;
			TextDirection = isRTL ? eTextDirection.rtl : eTextDirection.ltr;
			ManifestPath = "html5/data/js/" + LanguageCode + "/" + LanguageCode + "-manifest.js";
			IsDefault = isDefault;
		}

		[System.Xml.Serialization.XmlIgnore]
		public bool IsDefault { get; set; } = false;

		#region ILanguage

		string ILanguage.Name => LanguageCode;

		[System.Xml.Serialization.XmlIgnore]
		[JsonIgnore]
		Formality ILanguage.Formality { get; set; }

		[System.Xml.Serialization.XmlIgnore]
		[JsonIgnore]
		public string DisplayName => CultureInfo.DisplayName;

		[System.Xml.Serialization.XmlIgnore]
		[JsonIgnore]
		public string DisplayNativeName => CultureInfo.DisplayNativeName();

		[System.Xml.Serialization.XmlIgnore]
		[JsonIgnore]
		public string TwoLetterName => CultureInfo.TwoLetterISOLanguageName;

		[System.Xml.Serialization.XmlIgnore]
		[JsonIgnore]
		public string ThreeLetterName => CultureInfo.ThreeLetterISOLanguageName;

		/// <summary>
		/// Get-only, so only this constructor sets it; the parameterless constructor used for
		/// deserialization leaves it false even when TextDirection is rtl.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		[JsonIgnore]
		public bool IsRightToLeft { get; }

		[System.Xml.Serialization.XmlIgnore]
		[JsonIgnore]
		public CultureInfo CultureInfo => CultureInfoFactory.GetCultureInfo(LanguageCode, true);

		#endregion

		public ILanguage GetNeutralLanguage()
		{
			return new Language(LanguageCode).GetNeutralLanguage();
		}

		/// <summary>
		/// Ordinal comparison ignoring case; any argument that is not an ILanguage, null included,
		/// throws ArgumentException.
		/// </summary>
		public int CompareTo(object obj)
		{
			ILanguage language = obj as ILanguage;
			if (language != null)
				return String.Compare(LanguageCode, language.Name, StringComparison.OrdinalIgnoreCase);

			throw new ArgumentException();
		}

		public override bool Equals(object obj)
		{
			ILanguage language = obj as ILanguage;
			return language != null && LanguageCode.EqualsIgnoreCase(language.Name);
		}

		/// <summary>
		/// Lower-casing with the invariant culture makes en-US and EN-us hash the same, in line
		/// with the case-insensitive Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return LanguageCode.ToLowerInvariant().GetHashCode();
		}

	}
}
