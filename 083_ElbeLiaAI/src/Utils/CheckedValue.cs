using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ElbeLia.AI.Utils;

/// <summary>
/// Captures the structured reasoning that should always accompany a numeric recommendation.
/// </summary>
/// <typeparam name="T">
/// Numeric value type being validated and chosen.
/// </typeparam>
/// <param name="ReasonsFor">Reasons supporting the selected <paramref name="Value"/>.</param>
/// <param name="ReasonsAgainst">Reasons opposing the selected <paramref name="Value"/>.</param>
/// <param name="Value">Final value selected after considering both reason lists.</param>
internal sealed record CheckedValue<T>(
	[property: Description("Reasons supporting Value.")]
	[property: MinLength(1)]
	[property: MaxLength(10)]
	string[] ReasonsFor,
	[property: Description("Reasons opposing Value or supporting a different value. Return an empty array when there are none.")]
	[property: MaxLength(10)]
	string[] ReasonsAgainst,
	[property: Description("The value selected after considering both reason lists.")]
	T Value
) where T : struct
{
	/// <summary>
	/// Extracts the selected value, or the default value when no checked value is given.
	/// </summary>
	/// <param name="checkedValue">Checked value to unwrap.</param>
	public static implicit operator T(CheckedValue<T>? checkedValue)
	{
		// A null wrapper yields default(T), so a missing recommendation reads as 0 for numeric
		// types instead of throwing.
		if (checkedValue is null)
			return default;
		// Only Value escapes; both reason lists are dropped by the conversion.
		return checkedValue.Value;
	}

	/// <summary>
	/// Wraps a plain value without any reasons.
	/// </summary>
	/// <param name="value">Value to wrap.</param>
	public static explicit operator CheckedValue<T>(T value)
	{
		// Both reason lists are empty here, so the result does not meet the MinLength(1) rule on
		// ReasonsFor if it is validated.
		return new CheckedValue<T>(Array.Empty<string>(), Array.Empty<string>(), value);
	}
}
