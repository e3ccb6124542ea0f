namespace Zaldaren.Configuration
{
	/// <summary>
	/// A feature flag that is also a prerequisite: it is met when the flag is enabled. TMut tells
	/// whether the flag's value is fixed at start up (Static) or may change (Dynamic).
	/// </summary>
	public interface IFeatureFlag<out TMut> : IFeatureFlag, IFeaturePrerequisite<TMut>
		where TMut : IMutability
	{
	}
}
