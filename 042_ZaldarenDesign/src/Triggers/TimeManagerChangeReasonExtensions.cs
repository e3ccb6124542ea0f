/*
 * Translates a timeline TimeManagerChangeReason into a TriggerProviderChangeReason, collapsing
 * several reasons into fewer categories.
 */
using System;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Design.Triggers;

public static class TimeManagerChangeReasonExtensions
{
	/// <summary>
	/// Gets the corresponding <see cref="TriggerProviderChangeReason"/> from the specified <see cref="TimeManagerChangeReason"/>.
	/// </summary>
	/// <param name="reason">The reason.</param>
	/// <returns>TriggerProviderChangeReason.</returns>
	/// <exception cref="ArgumentOutOfRangeException">reason - Update ToTriggerProviderChangeReason to handle $" + reason.ToString("G")</exception>
	public static TriggerProviderChangeReason ToTriggerProviderChangeReason( this TimeManagerChangeReason reason )
	{
		switch ( reason )
		{
			// Add, DragSelection and AssetCopied all map to Add.
			case TimeManagerChangeReason.Add:
				return TriggerProviderChangeReason.Add;

			case TimeManagerChangeReason.DragSelection:
				return TriggerProviderChangeReason.Add;

			case TimeManagerChangeReason.AssetCopied:
				return TriggerProviderChangeReason.Add;

			case TimeManagerChangeReason.Remove:
				return TriggerProviderChangeReason.Remove;

			// Visible falls through to share Selected's mapping.
			case TimeManagerChangeReason.Visible:
			case TimeManagerChangeReason.Selected:
				return TriggerProviderChangeReason.Selected;

			// Any reason without a case throws, so every new TimeManagerChangeReason member needs
			// a case here.
			default:
				throw new ArgumentOutOfRangeException( nameof (reason), reason, $"Update {nameof (ToTriggerProviderChangeReason)} to handle ${reason:G}" );
		}
	}
}
