/*
 * Reads the customer data tags attached to a presentation, a slide-like part or a shape into a
 * name-to-value map and offers typed, trimmed lookups over it. Each public constructor passes the
 * owning part and its customer data list to the private one. Every accessor goes through String,
 * so a missing name, a missing tag list or an unparsable value all yield null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.Import.PowerPoint.Shapes;
using ElbeLia.Import.PowerPoint.Slides;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.OpenXml;

internal class Tags {
	public IReadOnlyDictionary<string, string?> ValuesByName { get; }

	private Tags(OpenXmlPart? parentPart, CustomerDataList? customerDataList) {
		// Without a CustomerDataTags child, ValuesByName is left null, which String guards against
		// with ?. .
		if (customerDataList?.GetFirstChild<CustomerDataTags>() is not { } customerDataTags) {
			return;
		}

		IEnumerable<Tag> tags =
			OpenXmlHelper.Tags(parentPart, customerDataTags.Id)
			.Where(tag => tag.Name != null && tag.Name.HasValue)
			.DistinctBy(tag => tag.Name!.Value);

		ValuesByName = tags.ToDictionary(tag => tag.Name?.Value!, tag => tag.Val?.Value);
	}

	public Tags(PresentationImport presentationImport) :
		this(presentationImport.PresentationPart, presentationImport.PresentationPart.Presentation.CustomerDataList) { }

	public Tags(SlidelikePart? slidelikePart) :
		this(slidelikePart?.Part, slidelikePart?.CommonSlideData?.CustomerDataList) { }

	public Tags(Shapelike shapelike) :
		this(shapelike.ParentPart, shapelike.CustomerDataList) { }

	public string? String(string name) {
		if (ValuesByName?.TryGetValue(name, out string? value) == true) {
			return value;
		}

		return null;
	}

	public string? TrimmedString(string name) {
		return String(name)?.Trim();
	}

	public string? TrimmedLowerString(string name) {
		return String(name)?.Trim().ToLowerInvariant();
	}

	public string? TrimmedUpperString(string name) {
		return String(name)?.Trim().ToUpperInvariant();
	}

	public bool? Bool(string name) {
		if (bool.TryParse(String(name)?.Trim(), out bool value)) {
			return value;
		}

		return null;
	}

	public bool? NumberBool(string name) {
		string? s = String(name)?.Trim();
		return s switch {
			"0" => false,
			"1" => true,
			_ => null
		};
	}

	public bool? YesNoBool(string name) {
		string? s = TrimmedLowerString(name);
		return s switch {
			"no" => false,
			"yes" => true,
			_ => null
		};
	}

	/// <summary>
	/// Tried in order: true/false through bool.TryParse, then 0/1, then yes/no ignoring case. For "
	/// Yes " the first two return null and the third returns true.
	/// </summary>
	public bool? FlexibleBool(string name) {
		return Bool(name) ?? NumberBool(name) ?? YesNoBool(name);
	}

	public int? Int(string name) {
		if (int.TryParse(String(name)?.Trim(), out int value)) {
			return value;
		}

		return null;
	}

	public float? Float(string name) {
		// Parsed with the current culture's number format.
		if (float.TryParse(String(name)?.Trim(), out float value)) {
			return value;
		}

		return null;
	}
}
