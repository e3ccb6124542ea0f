namespace Zaldaren.Configuration.Internal;

/// <summary>
/// <see cref="ICompoundFeaturePrerequisite{TMut}"/> implementation that aggregates <see cref="IFeaturePrerequisite{TMut}"/> instances via an "AND" operator.
/// </summary>
/// <typeparam name="TMut">The type that defines the mutability of the feature flag.</typeparam>
internal sealed class And<TMut> : CompoundFeaturePrerequisite<TMut>
    where TMut : IMutability
{
    /// <summary>
    /// Initializes a new instance of the <see cref="And{TMut}"/> class.
    /// </summary>
    /// <param name="prerequisites">
    /// A number of <see cref="IFeaturePrerequisite{TMut}"/>s.
    /// </param>
    public And(params IFeaturePrerequisite<TMut>[] prerequisites)
        : base("and", prerequisites)
    {
    }

    /// <inheritdoc />
    public override bool IsMet(IFeaturePrerequisiteCriteria criteria)
    {
        // The loop short-circuits on the first unmet prerequisite, so later prerequisites are not
        // evaluated. Put cheap or guarding checks first.
        foreach (IFeaturePrerequisite<TMut> prerequisite in this.Prerequisites)
        {
            if (prerequisite.IsMet(criteria) == false)
            {
                return false;
            }
        }

        // With no prerequisites, And is always met.
        return true;
    }
}
