/*
 * Represents one language of a history-tracked collection by a culture name plus a formality
 * setting. Every culture-derived property goes through a CultureInfo that is cached once it has
 * been resolved from the name. The type persists to a "lang" XML element and to SerializationInfo,
 * and both store only the name and the formality. Equality and hashing compare the resolved
 * cultures, while ordering compares the names ordinally.
 */
using System.Globalization;
using System.Xml.Linq;
using Zaldaren.History;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using System;

namespace Zaldaren.Design.Localization.Internal;

[Serializable]
internal sealed class Language : HistoryCollectionItem, ILanguage
{
	/// <summary>
	/// A shared instance whose Name is the invariant culture's name and whose culture is already
	/// cached.
	/// </summary>
	public static Language Invariant = new(CultureInfo.InvariantCulture);
	
	/// <summary>
	/// Stays null until CultureInfo is first read, which then resolves it from Name. Constructors
	/// that take a CultureInfo fill it directly.
	/// </summary>
	private CultureInfo? cultureInfo;

	/// <summary>
	/// Gets the name.
	/// </summary>
	public string Name { get; private set; }

	/// <summary>
	/// Gets or sets the formality to use for languages that support formality.
	/// </summary>
	public Formality Formality { get; set; }

	/// <summary>
	/// Gets a value indicating whether the text written in the culture defined for the current System.Globalization.CultureInfo.TextInfo is right to left. 
	/// </summary>
	public bool IsRightToLeft => this.CultureInfo.TextInfo.IsRightToLeft;

	public string DisplayName => this.CultureInfo.DisplayName;

	public string DisplayNativeName => this.CultureInfo.DisplayNativeName();

	public string TwoLetterName => this.CultureInfo.TwoLetterISOLanguageName;

	public string ThreeLetterName => this.CultureInfo.ThreeLetterISOLanguageName;

	/// <summary>
	/// Each call builds a new Language from the neutral culture, and Formality keeps its default
	/// instead of being copied.
	/// </summary>
	public ILanguage GetNeutralLanguage() => new Language(CultureInfoExtensions.GetNeutralCulture(this.CultureInfo));

	/// <summary>
	/// Gets the CultureInfo.
	/// </summary>
	public CultureInfo CultureInfo => this.cultureInfo ??= CultureInfoFactory.GetCultureInfo(this.Name, true)!;

	/// <summary>
	/// Leaves Name unset until ReadXElement or SetObjectData fills it, so CultureInfo must not be
	/// read before that.
	/// </summary>
	public Language()
	{
	}

	public Language(CultureInfo cultureInfo)
	{
		this.cultureInfo = cultureInfo;
		this.Name = cultureInfo.Name;
	}
	
	/// <summary>
	/// Copies only Name and Formality. The culture of the copy is resolved again from Name when it
	/// is first read.
	/// </summary>
	public Language(Language other, CopyOptions copyOptions)
		: base(other, copyOptions)
	{
		this.Name = other.Name;
		this.Formality = other.Formality;
	}

	public Language(XElement xelement, IXContext context)
		: base(xelement, context)
	{
	}

	Language(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		: base(info, context)
	{
	}

	//------------------------------------------------------------------------------------------------

	#region Serialization

	protected override XName XName => "lang";

	/// <summary>
	/// Writes the name and formality attributes onto the base element. For the listed languages it
	/// also adds a feature reference to the writer.
	/// </summary>
	public override XElement CreateXElement(IXWriter writer)
	{
		var result = base.CreateXElement(writer);
		result.Add(new XAttribute("name", this.Name));
		result.Add(new XAttribute("formality", this.Formality));

		string[] relevantLanguages =
		[
			"km", //Khmer (km-KH)
			"lb", //Luxemburgish (lb-LU)
			"lo", //Laotian (lo-LA)
			"mi", //Maori (mi-NZ)
			"my", //Burmese (my-MM)
			"ne", //Nepali (ne-NP)
			"sm", //Samoan (sm-WS)
			"tet", //Tetum (tet-TL)
			"ti", //Tigrinya (ti-ET)
			"nya" //Chichewa (nya-MW)
		];
		// The lowercased name must equal an entry exactly, so "km" matches while "km-KH" does not.
		if (relevantLanguages.Contains(this.Name.ToLowerInvariant()))
			writer.AddFeatureReference("NewLanguages2025");

		return result;
	}

	// ReSharper disable once AssignNullToNotNullAttribute
	public override void ReadXElement(XElement xelement, IXContext context)
	{
		base.ReadXElement(xelement, context);

		// The explicit string cast gives null when the attribute is missing.
		this.Name = (string)xelement.Attribute("name");
		// Files without a formality attribute read as More (the formal form).
		this.Formality = xelement.Attribute("formality", Formality.More);
	}

	/// <summary>
	/// These keys are used by both GetObjectData and SetObjectData, so both methods must keep to
	/// the same key set.
	/// </summary>
	private static class SerializationConstants
	{
		public const string Name		= "name";
		public const string Formality	= "formality";
	}

	public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		base.GetObjectData(info, context);
		info.AddValue(SerializationConstants.Name, this.Name);
		info.AddValue(SerializationConstants.Formality, this.Formality);
	}

	public override void SetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		base.SetObjectData(info, context);
		this.Name = info.GetString(SerializationConstants.Name, this.Name);
		this.Formality = info.GetValue(SerializationConstants.Formality, this.Formality);
	}

	#endregion

	/// <summary>
	/// Uses ordinal order, so "de" sorts before "de-DE" and every uppercase letter sorts before the
	/// lowercase ones. Null or a non-ILanguage throws ArgumentException.
	/// </summary>
	public int CompareTo(object obj)
	{
		if (obj is not ILanguage other)
			throw new ArgumentException();

		return string.Compare(this.Name, other.Name, StringComparison.Ordinal);
	}

	public override bool Equals(object? obj)
	{
		return obj is ILanguage other && this.Equals(other);
	}

	/// <summary>
	/// Hashing by culture matches Equals, so two languages that differ only in Formality get the
	/// same hash and count as equal.
	/// </summary>
	public override int GetHashCode()
	{
		return this.CultureInfo.GetHashCode();
	}

	public bool Equals(ILanguage? other)
	{
		// Resolves the other side's culture from its Name on every call, so any ILanguage
		// implementation whose name resolves to the same culture is equal.
		return other is not null && this.CultureInfo.Equals(CultureInfoFactory.GetCultureInfo(other.Name, true));
	}

	public override string ToString()
	{
		return this.CultureInfo.DisplayNativeName();
	}
}
