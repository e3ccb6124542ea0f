/*
 * Parses enum text leniently: after trimming it tries a case-insensitive member name, then each
 * member's XmlEnum name, then, in the overload, a caller-supplied alias table.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

internal static class TriggerEnumParsingHelper
{
	internal static bool TryParseByMemberOrXmlEnumName<T>(string value, out T result) where T : struct, Enum
	{
		result = default;
		// Null, empty or whitespace input fails with result left at default.
		if (string.IsNullOrWhiteSpace(value))
		{
			return false;
		}

		var trimmedValue = value.Trim();

		// 1) .NET member name (case-insensitive), e.g. GreaterThanOrEqual.
		if (Enum.TryParse(trimmedValue, true, out T parsed) && Enum.IsDefined(typeof(T), parsed))
		{
			// Enum.IsDefined rejects numeric text naming no member, such as "99", which
			// Enum.TryParse alone accepts.
			result = parsed;
			return true;
		}

		// 2) XmlEnum name, e.g. ">=" for Operators.GreaterThanOrEqual.
		foreach (T candidate in Enum.GetValues(typeof(T)))
		{
			// Members without the attribute compare on their own name; the first match in value
			// order wins.
			if (string.Equals(trimmedValue, GetXmlEnumName(candidate), StringComparison.OrdinalIgnoreCase))
			{
				result = candidate;
				return true;
			}
		}

		return false;
	}

	internal static bool TryParseByMemberOrXmlEnumName<T>(string value, IReadOnlyDictionary<string, T> supplementalAliases, out T result)
		where T : struct, Enum
	{
		if (TryParseByMemberOrXmlEnumName(value, out result))
		{
			return true;
		}

		// Aliases are looked up by the trimmed text; whether case matters depends on the
		// dictionary's comparer.
		return !string.IsNullOrWhiteSpace(value) &&
		       supplementalAliases is not null &&
		       supplementalAliases.TryGetValue(value.Trim(), out result);
	}

	private static string GetXmlEnumName<T>(T value) where T : struct, Enum
	{
		var member = typeof(T).GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static);
		var attributes = (XmlEnumAttribute[]?)member?.GetCustomAttributes(typeof(XmlEnumAttribute), inherit: false);
		// Falls back to the member name when there is no attribute or no matching field.
		return attributes is { Length: > 0 } ? attributes[0].Name : value.ToString();
	}
}
