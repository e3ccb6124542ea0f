namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Met exactly when the wrapped prerequisite is not.
/// </summary>
internal sealed class Not<TMut> : IFeaturePrerequisite<TMut>
    where TMut : IMutability
{
    private readonly IFeaturePrerequisite<TMut> prerequisite;

    public Not(IFeaturePrerequisite<TMut> prerequisite)
    {
        this.prerequisite = prerequisite;
    }

    public bool IsMet(IFeaturePrerequisiteCriteria criteria) => !prerequisite.IsMet(criteria);

    public string GetStatusDescription(IFeaturePrerequisiteCriteria criteria) => $"not ({prerequisite.GetStatusDescription(criteria)})";
}
