namespace Zaldaren.Configuration.Internal
{
	internal enum DetailedApiLoggingState
	{
		/// <summary>
		/// TemporarilyOn is a separate state from On so the two can be stored and handled
		/// differently.
		/// </summary>
		On,
		TemporarilyOn,
		Off,
	}

	/// <summary>
	/// Provides an abstraction layer for parsing .360 settings files.
	/// Moved to a different library to keep this library from having to have a runtime dependency on System.Xml.XDocument.
	/// </summary>
	internal interface IFileSystemDetailedApiLoggingParser
	{
		/// <summary>
		/// Returns the state for whether logging is enabled
		/// or null if not set
		/// </summary>
		DetailedApiLoggingState? GetEnabledState(string key);

		void SetEnabledState(string key, DetailedApiLoggingState state);
	}
}
