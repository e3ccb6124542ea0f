/*
 * Reads three flags once from a read-only settings source at construction, each defaulting to
 * false, and exposes them as fixed properties; any value that does not parse as a Boolean counts
 * as not disabled.
 */
using System;


using static System.Boolean;

namespace Zaldaren.Configuration.Internal
{
	internal sealed class EnterpriseOverrides: IEnterpriseOverrides
	{
		internal const string DisableUpdatesValueName = "DisableUpdates";
		private const string DisableMinimumVersionValueName = "DisableMinimumVersion";
		private const string DisableAutomaticUpdatesKey = "DisableAutomaticUpdates";

		public Boolean AreUpdatesDisabled { get; }

		public Boolean IsMinimumVersionDisabled { get; }

		public Boolean AreAutomaticUpdatesDisabled { get; }

		public EnterpriseOverrides( IReadOnlySettings settings )
		{
			AreUpdatesDisabled = CheckIfDisabled( settings.Read( DisableUpdatesValueName, false ) );
			IsMinimumVersionDisabled = CheckIfDisabled( settings.Read( DisableMinimumVersionValueName, false ) );
			AreAutomaticUpdatesDisabled = CheckIfDisabled( settings.Read( DisableAutomaticUpdatesKey, false ) );
		}

		private static Boolean CheckIfDisabled( Object? value )
		{
			Boolean b;
			// The value is formatted to text, then parsed: a stored "True" gives true, while "1"
			// fails to parse and gives false.
			return TryParse(
					$"{value}",
					out b
				) &
				b;
		}
	}
}
