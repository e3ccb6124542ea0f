namespace Zaldaren.Configuration.Internal;

internal sealed class Or<TMut> : CompoundFeaturePrerequisite<TMut>
    where TMut : IMutability
{
    public Or(params IFeaturePrerequisite<TMut>[] prerequisites)
        : base("or", prerequisites)
    {
    }

    public override bool IsMet(IFeaturePrerequisiteCriteria criteria)
    {
        // Stops at the first met prerequisite; with no prerequisites, Or is never met.
        foreach (IFeaturePrerequisite<TMut> prerequisite in this.Prerequisites)
        {
            if (prerequisite.IsMet(criteria))
            {
                return true;
            }
        }

        return false;
    }
}
