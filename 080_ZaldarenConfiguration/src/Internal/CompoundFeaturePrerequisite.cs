using System.Linq;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// An <see cref="IFeaturePrerequisite{TMut}"/> that is composed from a number of other instances.
/// Provides default implementation of <see cref="GetStatusDescription"/>.
/// </summary>
/// <typeparam name="TMut">
/// The type that defines the mutability of the feature flag.
/// </typeparam>
internal abstract class CompoundFeaturePrerequisite<TMut> : ICompoundFeaturePrerequisite<TMut>
    where TMut : IMutability
{
    /// <summary>
    /// Stores a <see cref="string" /> describing how to separate instances of <see cref="IFeaturePrerequisite{TMut}"/> between brackets in the returned status description.
    /// </summary>
    private readonly string statusDescriptionSeparator;

    /// <summary>
    /// Initializes a new instance of the <see cref="CompoundFeaturePrerequisite{TMut}"/> class.
    /// </summary>
    /// <param name="statusDescriptionSeparator">
    /// A <see cref="string" /> describing how to separate <see cref="Prerequisites"/> in the returned status description.
    /// </param>
    /// <param name="prerequisites">
    /// A number of <see cref="IFeaturePrerequisite{TMut}"/>s.
    /// </param>
    protected CompoundFeaturePrerequisite(
        string statusDescriptionSeparator,
        params IFeaturePrerequisite<TMut>[] prerequisites)
    {
        // The separator is padded with single spaces when descriptions are joined. For example,
        // "and" turns "a" and "b" into "a and b".
        this.statusDescriptionSeparator = statusDescriptionSeparator;
        // The array is stored as given, not copied. Changes the caller makes to it afterward alter
        // the results.
        this.Prerequisites = prerequisites;
    }

    /// <inheritdoc />
    public abstract bool IsMet(IFeaturePrerequisiteCriteria criteria);

    /// <inheritdoc />
    /// <remarks>
    /// Potentially contains nested instances of <see cref="ICompoundFeaturePrerequisite{TMut}"/>.
    /// </remarks>
    public IFeaturePrerequisite<TMut>[] Prerequisites { get; }

    /// <summary>
    /// Combines output of <see cref="IFeaturePrerequisite{TMut}.GetStatusDescription"/> from <see cref="Prerequisites"/>, in order.
    /// <para>
    /// Encloses instances of <see cref="CompoundFeaturePrerequisite{TMut}"/> between brackets to disambiguate nested logical operators.
    /// </para>
    /// </summary>
    /// <see cref="IFeaturePrerequisite{TMut}.GetStatusDescription"/>.
    /// <returns>
    /// Combined status descriptions.
    /// </returns>
    public string GetStatusDescription(IFeaturePrerequisiteCriteria criteria) =>
        string.Join(" " + this.statusDescriptionSeparator + " ", this.Prerequisites.Select(
            prerequisite =>
            {
                // Generate description of each prerequisite.
                var description = prerequisite.GetStatusDescription(criteria);

                // If it is not a compound feature prerequisite (i.e. it is not composed of other prerequisite(s)), use the description verbatim.
                if (prerequisite is not ICompoundFeaturePrerequisite<TMut>)
                {
                    // Only compound children get brackets. For example, And(x, And(y, z))
                    // describes as "x and [y and z]". With no prerequisites, the description is an
                    // empty string.
                    return description;
                }

                // Otherwise, enclose in brackets to disambiguate any logical operators (if any).
                return "[" + description + "]";
            }));
}
