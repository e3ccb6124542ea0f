namespace ElbeLia.Shapes;

using CaptureResources = ElbeLia.Properties.CaptureResources;
using System;
using System.Globalization;
using Zaldaren.Enums;
using ElbeLia.Properties;

/// <summary>
/// Information about an <see cref="InteractionAttempts"/> enum.
/// </summary>
public static class InteractionAttemptsInfo
{
	/// <summary>
	/// Gets the display description for the specified interaction attempts value.
	/// </summary>
	/// <param name="interactionAttempts">The interaction attempts value.</param>
	/// <returns>The description of the interaction attempts value.</returns>
	/// <exception cref="ArgumentOutOfRangeException">Throws when value is unknown.</exception>
	public static string GetDescription(this InteractionAttempts interactionAttempts)
		=> interactionAttempts switch
		{
			InteractionAttempts.One or
			InteractionAttempts.Two or
			InteractionAttempts.Three or
			InteractionAttempts.Four or
			InteractionAttempts.Five or
			InteractionAttempts.Six or
			InteractionAttempts.Seven or
			InteractionAttempts.Eight or
			InteractionAttempts.Nine or
			InteractionAttempts.Ten          => interactionAttempts.GetHash().ToString(CultureInfo.InvariantCulture),
			InteractionAttempts.Unlimited    => CaptureResources.Resources.Unlimited,
			_                                => throw new ArgumentOutOfRangeException(nameof(interactionAttempts)),
		};

	/// <summary>
	/// Gets the hash for the specified interaction attempts value.
	/// </summary>
	/// <param name="interactionAttempts">The interaction attempts value.</param>
	/// <returns>The hash of the specified <see cref="InteractionAttempts"/> value.</returns>
	public static int GetHash(this InteractionAttempts interactionAttempts) => (int)interactionAttempts;
}
