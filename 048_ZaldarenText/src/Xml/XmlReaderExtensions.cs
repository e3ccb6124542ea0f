/*
 * Reads typed attribute values from an XmlReader's current element. When an attribute is missing
 * or its text fails to parse, the result is null instead of an exception. A generic helper takes a
 * TryParse-shaped delegate, and the typed methods plug in standard TryParse methods or local
 * parsers for colors and "WxH" sizes. Lists are read as comma-separated text. Floats use the
 * invariant culture, while the other parsers keep their own defaults.
 */
using Zaldaren.Package;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.Text.Xml;

public static class XmlReaderExtensions
{
	public delegate bool TryParseDelegate<T>(string valueString, out T value);

	public static string GetAttributeAsString(this XmlReader reader, string name)
	{
		return reader.GetAttribute(name);
	}

	/// <summary>
	/// Reads past the node (after skipping whitespace) when it is the named node of the given
	/// type, e.g. the end element of a list; any other node is left for the caller.
	/// </summary>
	public static void ReadEndIfNode(this XmlReader reader, string name, XmlNodeType nodeType)
	{
		reader.MoveToContent();
		if (reader.NodeType == nodeType && reader.LocalName == name)
		{
			reader.Read();
		}
	}

	/// <summary>
	/// A missing attribute and an unparsable one both give null, so callers cannot tell the two
	/// apart.
	/// </summary>
	public static T? GetAttributeAs<T>(this XmlReader reader, string name, TryParseDelegate<T> tryParse) where T : struct
	{
		var attrString = reader.GetAttribute(name);
		if (attrString == null) return null;

		if (!tryParse(attrString, out T value)) return null;

		return value;
	}

	/// <summary>
	/// Returns null when the attribute is missing or any item fails, and an empty list when the
	/// text is empty or whitespace. For example, "1,2,x" gives null, while "1,2" gives [1, 2].
	/// </summary>
	public static IList<T> GetAttributeAsList<T>(this XmlReader reader, string name, TryParseDelegate<T> tryParse)
	{
		var attrString = reader.GetAttribute(name);
		if (attrString == null) return null;
		List<T> list = new();

		if (!string.IsNullOrWhiteSpace(attrString))
		{
			// Items are not trimmed here, so whether "1, 2" parses depends on the parser;
			// int.TryParse accepts surrounding whitespace by default.
			foreach (var valueString in attrString.Split(','))
			{
				if (!tryParse(valueString, out T value)) return null;
				list.Add(value);
			}
		}

		return list;
	}

	public static T? GetAttributeAsEnum<T>(this XmlReader reader, string name) where T : struct
	{
		var attrString = reader.GetAttribute(name);
		if (attrString == null) return null;

		// This overload is case-sensitive and also accepts numeric text, so "2" parses even when
		// no named member has that value.
		if (!Enum.TryParse(attrString, out T value)) return null;

		return value;
	}

	public static bool? GetAttributeAsBool(this XmlReader reader, string name)
	{
		return reader.GetAttributeAs<bool>(name, bool.TryParse);
	}

	public static int? GetAttributeAsInt(this XmlReader reader, string name)
	{
		return reader.GetAttributeAs<int>(name, int.TryParse);
	}

	public static IList<int> GetAttributeAsInts(this XmlReader reader, string name)
	{
		return reader.GetAttributeAsList<int>(name, int.TryParse);
	}

	public static float? GetAttributeAsFloat(this XmlReader reader, string name)
	{
		var attrString = reader.GetAttribute(name);
		if (attrString == null) return null;

		// NumberStyles.Any with the invariant culture reads "1.5" with a dot in every locale, and
		// it also allows thousands separators and currency symbols.
		if (!float.TryParse(attrString, NumberStyles.Any, CultureInfo.InvariantCulture, out var value)) return null;

		return value;
	}

	public static IList<float> GetAttributeAsFloats(this XmlReader reader, string name)
	{
		return reader.GetAttributeAsList<float>(name, (string input, out float value) => float.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out value));
	}

	public static Guid? GetAttributeAsGuid(this XmlReader reader, string name)
	{
		return reader.GetAttributeAs<Guid>(name, Guid.TryParse);
	}

	public static char? GetAttributeAsChar(this XmlReader reader, string name)
	{
		return reader.GetAttributeAs<char>(name, char.TryParse);
	}

	/// <summary>
	/// Accepts "#RRGGBB", a single color name, "#RRGGBB,AA" with a hex alpha, or "ThemeName,GG"
	/// with a hex graduation byte. Any exception inside returns false.
	/// </summary>
	public static bool TryParseColor(this string valueString, out TextColor value)
	{
		value = new TextColor(Color.Empty);

		try
		{
			var split = valueString.Split(',');
			// Split always returns at least one part, so this check rejects only text with three
			// or more parts.
			if (split.Length == 0 || 2 < split.Length) return false;

			// A single part always goes to ColorTranslator, even without "#"; two parts take this
			// branch only when the text starts with "#". For example, "#FF0000,80" gives red with
			// alpha 0x80, which is 128.
			if (valueString.StartsWith("#", StringComparison.Ordinal) || (split.Length == 1))
			{
				var color = ColorTranslator.FromHtml(split[0]);

				if (split.Length == 2)
				{
					if (!int.TryParse(split[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var alpha))
						return false;

					// An alpha outside 0–255 makes FromArgb throw; the catch below turns that into
					// false.
					color = Color.FromArgb(alpha, color);
				}

				value = new TextColor(color);
				return true;
			}
			else
			{
				// Two-part text without a leading "#" names a theme color, and the second part
				// must be a hex byte, such as "0a" for 10.
				var themeColorType = EnumValueParser.Parse<ThemeColorType>(split[0]);
				var graduation = (byte)0;
				if (!byte.TryParse(split[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out graduation))
					return false;
				value = new TextColor(themeColorType, graduation);
				return true;
			}
		}
		catch (Exception)
		{
			return false;
		}
	}

	public static TextColor? GetAttributeAsColor(this XmlReader reader, string name)
	{
		return reader.GetAttributeAs<TextColor>(name, TryParseColor);
	}

	private static bool TryParseSize(string valueString, out Size value)
	{
		value = Size.Empty;

		// The format is "WxH" with a lowercase x, so "640x480" gives width 640 and height 480;
		// text with no x or with more than one fails.
		var split = valueString.Split('x');
		if (split.Length != 2) return false;

		var sWidth = split[0];
		var sHeight = split[1];

		if (!int.TryParse(sWidth, out var width)) return false;
		if (!int.TryParse(sHeight, out var height)) return false;

		value = new Size(width, height);
		return true;
	}

	public static Size? GetAttributeAsSize(this XmlReader reader, string name)
	{
		return reader.GetAttributeAs<Size>(name, TryParseSize);
	}

	private static bool TryParseSizeF(string valueString, out SizeF value)
	{
		value = SizeF.Empty;

		var split = valueString.Split('x');
		if (split.Length != 2) return false;

		var sWidth = split[0];
		var sHeight = split[1];

		// These use float.TryParse's default styles and culture, unlike GetAttributeAsFloat.
		if (!float.TryParse(sWidth, out var width)) return false;
		if (!float.TryParse(sHeight, out var height)) return false;

		value = new SizeF(width, height);
		return true;
	}

	public static SizeF? GetAttributeAsSizeF(this XmlReader reader, string name)
	{
		return reader.GetAttributeAs<SizeF>(name, TryParseSizeF);
	}
}
