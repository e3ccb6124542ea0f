using System;
using System.Xml.Linq;

using Zaldaren.Capture.Recording;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Capture.Settings;

/// <summary>
/// Language pairs a code with a display description and can round-trip both through an XML
/// element's code and desc attributes. Equality and hashing use only Code, so two instances with
/// the same code but different descriptions count as equal.
/// </summary>
[Serializable]
public sealed class Language : ILanguage, IXElementCreator
{
	public string Code;
	public string Description;

	string ILanguage.Code
	{
		get => this.Code;
	}

	string ILanguage.Description
	{
		get => this.Description;
	}

	public Language (string code, string description)
	{
		this.Code = code;
		this.Description = description;
	}

	public Language (XElement xelement, IXContext context)
	{
		this.ReadXElement (xelement, context);
	}

	public XElement CreateXElement(IXWriter writer, XName name)
	{
		// Writes the two attributes that ReadXElement reads back, so their names must stay in
		// step.
		return new XElement(name, new XAttribute("code", this.Code), new XAttribute("desc", this.Description));
	}

	private void ReadXElement(XElement xelement, IXContext context)
	{
		// The explicit string casts give null when an attribute is missing, so Code or Description
		// can end up null.
		this.Code = (string)xelement.Attribute("code");
		this.Description = (string)xelement.Attribute("desc");
	}

	public override string ToString()
	{
		return this.Description;
	}

	public override int GetHashCode()
	{
		// Hashing by Code alone keeps the hash consistent with Equals. For example, fr/French and
		// fr/Français hash alike.
		return this.Code.GetHashCode(StringComparison.Ordinal);
	}

	public override bool Equals(object obj)
	{
		// Another Language is compared by Code; any other obj is compared with Code as given.
		if (obj is Language other)
			return this.Code.Equals(other.Code, StringComparison.Ordinal);
		// A plain string matches when it equals Code, so a Language with Code fr equals the string
		// "fr". No ordinal option is passed on this path.
		return this.Code.Equals(obj);
	}
}
