/*
 * Converts feature names to XML elements and back. GetXElements writes one description attribute
 * per supported culture, keyed by LCID, plus a fixable flag. GetElementNamesAndDescriptions reads
 * every root descendant and picks the current culture's description.
 */
namespace Zaldaren.Document
	{
		using System.Collections.Generic;
		using System.Linq;
		using System.Xml.Linq;

		using Zaldaren.Configuration;
		using Zaldaren.Model;

		public static class XDocumentExtensions
		{
			private const string BaseAttribute = "description-";

			private const string FixableAttribute = "fixable";

			public static IEnumerable<(string Name, string Description, bool Fixable)> GetElementNamesAndDescriptions(this XDocument document)
			{
				// A null document or root yields an empty sequence instead of throwing.
				return document?.Root?.Descendants().Select(
					element =>
					{
						// A missing or unparsable fixable value counts as fixable.
						if (!bool.TryParse(element.Attributes(FixableAttribute).FirstOrDefault()?.Value, out var fixable))
						{
							fixable = true;
						}

						// With LCID 1033 it reads "description-1033", falling back to the element
						// name when that attribute is absent.
						return (element.Name.ToString(), element.Attributes($"{BaseAttribute}{System.Globalization.CultureInfo.CurrentCulture.LCID}").FirstOrDefault()?.Value ?? element.Name.ToString(), fixable);
					}) ?? Enumerable.Empty<(string Name, string Description, bool Fixable)>();
			}

			public static IEnumerable<XElement> GetXElements(this IEnumerable<string> names)
			{
				return names.Select(
					name =>
						new XElement(
							name,
							new SupportedCultures().Select(culture => new XAttribute($"{BaseAttribute}{culture.LCID}", ManifestFeatures.GetDescription(name, culture))),
							new XAttribute(FixableAttribute, ManifestFeatures.IsFixable(name))));
			}
		}
	}
