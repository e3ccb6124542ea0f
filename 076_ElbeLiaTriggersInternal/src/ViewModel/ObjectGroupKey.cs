/*
 * Identifies a set of trigger objects for grouping. Equality is set equality over the objects,
 * ignoring order and duplicates. The hash sums the hashes of distinct objects, so equal sets hash
 * alike. Id folds every object GUID together with Xor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Utility;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ObjectGroupKey : IObjectGroupKey, IEquatable<IObjectGroupKey>
{
    private readonly ITriggerObjects triggerObjects;

    /// <inheritdoc />
    public IEnumerable<string> Titles { get; }

    /// <inheritdoc />
    public Guid Id => triggerObjects.Aggregate(Guid.Empty,
        (accumulator, triggerObject) => accumulator.Xor(triggerObject.Guid));

    /// <inheritdoc />
    public int ObjectCount => triggerObjects.Count();

    /// <inheritdoc />
    public PanelSection PanelSection => triggerObjects.CompareObject.Section;

    public ObjectGroupKey(ITriggerObjects triggerObjects)
    {
        this.triggerObjects = triggerObjects;

        Titles = triggerObjects.Titles;
    }

    public bool HasObject(Guid objectGuid) => triggerObjects.Any(triggerObject => triggerObject.Guid.Equals(objectGuid));

    public bool Equals(IObjectGroupKey other)
    {
        // Keys of any other IObjectGroupKey implementation are never equal to this one.
        if (other is not ObjectGroupKey otherKey) return false;

        // SetEquals ignores order and repeats, so [a,b] equals [b,a,b].
        return new HashSet<ITriggerObject>(triggerObjects).SetEquals(otherKey.triggerObjects);
    }

    #region Overrides of Object

    public override bool Equals(object obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // The cast makes overload resolution pick Equals(IObjectGroupKey), so both paths share the
        // set comparison.
        return obj is ObjectGroupKey && Equals((ObjectGroupKey)obj);
    }

    /// <summary>
    /// Distinct matches the duplicate-insensitive equality. Addition is order-independent, so equal
    /// sets always produce the same hash.
    /// </summary>
    public override int GetHashCode() => triggerObjects?.Distinct().Aggregate(0, (currentHashCode, triggerObject) => currentHashCode + triggerObject.GetHashCode()) ?? 0;

    #endregion Overrides of Object
}
