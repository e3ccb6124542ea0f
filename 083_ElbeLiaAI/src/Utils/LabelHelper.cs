using Zaldaren.Design;
using ElbeLia.AI.Properties;
using Zaldaren.Utility;

namespace ElbeLia.AI.Utils;

/// <summary>
/// Builds human-readable labels shared across the AI storyline tool UI.
/// </summary>
public static class LabelHelper
{
	/// <summary>
	/// Creates a display name from raw text using the shared storyline naming rules.
	/// </summary>
	/// <param name="name">Internal or prompt-derived text.</param>
	/// <returns>Display-safe name.</returns>
	public static string MakeDisplayName(string name)
	{
		// All naming rules live in the shared calculator, so AI-created names follow the same
		// rules as names made elsewhere.
		return AssetNameCalculator.CreateDisplayNameFromText(name);
	}

	/// <summary>
	/// Resolves the singular or plural seconds label for a numeric value.
	/// </summary>
	/// <param name="value">Duration in seconds.</param>
	/// <returns>Localized singular or plural seconds label.</returns>
	public static string GetSecondsLabel(double value)
	{
		// A tolerance of 1e-05 treats values such as 0.999999 or 1.000004 as exactly one, so they
		// take the singular label; 0 and 2 take the plural.
		return FloatingPointHelper.Equal(value, 1, 1e-05)
			? Resources.AiSfxSettingsLengthSecond
			: Resources.AiSfxSettingsLengthSeconds;
	}
}
