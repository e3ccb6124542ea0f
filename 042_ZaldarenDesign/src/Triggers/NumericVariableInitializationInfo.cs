/*
 * Maps each NumericVariableInitialization value to its localized display text from the resources,
 * and throws for any value it does not list.
 */
using System;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Triggers;

internal static class NumericVariableInitializationInfo
{
	public static string GetDescription( this NumericVariableInitialization numericVariableInitialization )
	{
		// Only Random and Value have text, so a new enum member needs its own case here.
		return numericVariableInitialization switch
		{
			NumericVariableInitialization.Random => Properties.Resources.Random,
			NumericVariableInitialization.Value => Properties.Resources.Value,
			_ => throw new ArgumentOutOfRangeException( nameof(numericVariableInitialization), numericVariableInitialization, null )
		};
	}
}
