namespace Zaldaren.Configuration
{
	public interface IFeatureService
	{
		/// <summary>
		/// Checks whether a feature is available based on its configured state and its prerequisites.
		/// </summary>
		/// <param name="feature">A feature to check</param>
		/// <returns>
		/// Yes is returned if and only if this instance's prerequisites are met
		/// This method doesn't check the prerequisites of its prerequisites.
		/// </returns>
		bool IsAvailable(IFeature feature);

		bool IsEditableInStorylineLabs(IFeature feature);
	}
}
