namespace Zaldaren.Configuration
{
	public interface IBuildConfiguration
	{
		/// <summary>
		/// Check to see whether this is a debug build or not
		/// </summary>
		bool IsDebug { get; }

		/// <summary>
		/// Literally configured to tell whether this is a developer build
		/// dist builds are notably not developer builds.
		/// </summary>
		bool IsDeveloper { get; }
	}
}
