namespace Zaldaren.Configuration.Internal
{
    /// <summary>
    /// Met on subscription builds: those whose build configuration major version is the
    /// subscription one (360).
    /// </summary>
    internal sealed class SubscriptionPrerequisite : IFeaturePrerequisite<Static>
    {
        public bool IsMet(IFeaturePrerequisiteCriteria criteria)
        {
            return Instances.ProductInformationBase?.BuildConfigurationMajorVersion == BuildConfigurationConstants.SubscriptionBuildConfigurationMajorVersion;
        }

        public string GetStatusDescription(IFeaturePrerequisiteCriteria criteria)
        {
            return $"Subscription build ({IsMet(criteria).ToString().ToLower()})";
        }
    }
}
