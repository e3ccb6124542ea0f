/*
 * Writes typed values as XML attributes, in the text forms the reader extensions parse. Null
 * strings and empty nullables write nothing. Floats use round-trip "R" invariant formatting, and
 * sequences become comma-joined lists. Colors become "#RRGGBB" with an optional ",aa" alpha or
 * "ThemeName,gg", and sizes become "WxH". Every overload funnels into the string overload, which
 * is the only one that calls WriteAttributeString.
 */
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Package;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Xml;

namespace Zaldaren.Text.Xml;

public static class XmlWriterExtensions
{
	public static void WriteAttribute(this XmlWriter writer, string name, string value)
	{
		// A null string is skipped here, so any overload whose value converts to null writes no
		// attribute.
		if (value == null) return;
		writer.WriteAttributeString(name, value);
	}

	public static void WriteAttribute<T>(this XmlWriter writer, string name, T value)
	{
		// This uses plain ToString with no format or culture. Values reached through the generic
		// nullable overload, or through char?, are formatted here, because inside generic code the
		// more specific overloads are not chosen.
		WriteAttribute(writer, name, value.ToString());
	}

	public static void WriteAttribute<T>(this XmlWriter writer, string name, T? value) where T : struct
	{
		if (value == null) return;
		writer.WriteAttribute(name, value.Value);
	}

	public static void WriteAttribute<T>(this XmlWriter writer, string name, IEnumerable<T> values) where T : IFormattable
	{
		// A null sequence writes nothing. An empty one writes "", which GetAttributeAsList reads
		// back as an empty list.
		if (values == null) return;
		WriteAttribute(writer, name,
			string.Join(",",
				values.Select(v => v.ToString(null, CultureInfo.InvariantCulture))));
	}

	public static void WriteAttribute<T>(this XmlWriter writer, string name, T[] values) where T : IFormattable
	{
		if (values == null) return;
		WriteAttribute(writer, name,
			string.Join(",",
				values.Select(v => v.ToString(null, CultureInfo.InvariantCulture))));
	}

	public static void WriteAttribute(this XmlWriter writer, string name, float value)
	{
		// "R" with the invariant culture writes 0.1f as "0.1", which GetAttributeAsFloat reads
		// back as the same float.
		WriteAttribute(writer, name, value.ToString("R", CultureInfo.InvariantCulture));
	}

	public static void WriteAttribute(this XmlWriter writer, string name, float? value)
	{
		if (value == null) return;
		WriteAttribute(writer, name, value.Value.ToString("R", CultureInfo.InvariantCulture));
	}

	public static void WriteAttribute(this XmlWriter writer, string name, char? value)
	{
		if (value == null) return;
		writer.WriteAttribute(name, value.Value);
	}

	public static string ColorToString(this TextColor value)
	{
		if (value.ThemeColorType == ThemeColorType.CustomColor)
		{
			var color = value.Color;

			if (color.A == 255)
				return ColorTranslator.ToHtml(color);

			// Rebuilding the color from R, G and B alone makes it fully opaque, so ToHtml writes
			// "#RRGGBB" and the alpha follows after a comma. For example, red with alpha 128
			// writes "#FF0000,80", which TryParseColor reads back.
			string colorText = ColorTranslator.ToHtml(Color.FromArgb(color.R, color.G, color.B));

			string alphaHex = color.A.ToString("x2", CultureInfo.CurrentCulture);

			return $"{colorText},{alphaHex}";
		}
		else
		{
			// Theme colors are written as the enum's XML name plus two hex digits of graduation;
			// for example, graduation 10 writes "0a".
			return $"{value.ThemeColorType.GetXmlEnum().Name},{value.ThemeColorGraduation.ToString("x2", CultureInfo.CurrentCulture)}";
		}
	}

	public static void WriteAttribute(this XmlWriter writer, string name, TextColor value)
	{
		WriteAttribute(writer, name, ColorToString(value));
	}


	public static void WriteAttribute(this XmlWriter writer, string name, TextColor? value)
	{
		if (value == null) return;
		writer.WriteAttribute(name, value.Value);
	}

	public static void WriteAttribute(this XmlWriter writer, string name, Color value)
	{
		// The Color is converted to TextColor so it takes the same path as the TextColor overload.
		WriteAttribute(writer, name, ColorToString((TextColor)value));
	}



	public static void WriteAttribute(this XmlWriter writer, string name, Color? value)
	{
		if (value == null) return;
		writer.WriteAttribute(name, value.Value);
	}

	static string SizeToString(Size value)
	{
		// Writes "WxH", so 640 by 480 gives "640x480", the form TryParseSize splits on "x".
		return $"{value.Width.ToString(CultureInfo.CurrentCulture)}x{value.Height.ToString(CultureInfo.CurrentCulture)}";
	}

	public static void WriteAttribute(this XmlWriter writer, string name, Size value)
	{
		WriteAttribute(writer, name, SizeToString(value));
	}

	public static void WriteAttribute(this XmlWriter writer, string name, Size? value)
	{
		if (value == null) return;
		WriteAttribute(writer, name, value.Value);
	}

	static string SizeToString(SizeF value)
	{
		return $"{value.Width.ToString(CultureInfo.CurrentCulture)}x{value.Height.ToString(CultureInfo.CurrentCulture)}";
	}

	public static void WriteAttribute(this XmlWriter writer, string name, SizeF value)
	{
		WriteAttribute(writer, name, SizeToString(value));
	}

	public static void WriteAttribute(this XmlWriter writer, string name, SizeF? value)
	{
		if (value == null) return;
		WriteAttribute(writer, name, value.Value);
	}
}
