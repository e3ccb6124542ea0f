namespace Zaldaren.Configuration.Internal
{
	internal interface ILocalFeatureFlagRegistry
	{
		/// <summary>
		///     Returns the registry's value for the feature flag if specified, null otherwise.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		bool? GetValue(string key);

		/// <summary>
		///     Sets the value for a particular feature flag. If null value is passed-in, the key is deleted.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		void SetValue(string key, bool? value);
	}
}
