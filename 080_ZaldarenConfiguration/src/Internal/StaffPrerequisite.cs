namespace Zaldaren.Configuration.Internal
{
    /// <summary>
    /// Met for a signed-in internal (staff) user.
    /// </summary>
    internal sealed class StaffPrerequisite : IFeaturePrerequisite<Static>
    {
        public bool IsMet(IFeaturePrerequisiteCriteria criteria) => criteria.IsUserInternal;

        public string GetStatusDescription(IFeaturePrerequisiteCriteria criteria)
        {
            return $"User is staff ({IsMet(criteria).ToString().ToLower()})";
        }
    }
}
