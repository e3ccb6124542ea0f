/*
 * Records that wrap the model's filter interfaces so they can be serialized with MessagePack, with
 * properties keyed by name. Each record has a copy constructor that takes any implementation of
 * its interface; RpcFilter also turns each value into an RpcFilterValue. Equality is redefined to
 * compare by content against any implementation of the same interface, not only the same record
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;
using MessagePack;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

[MessagePackObject(true)]
public record RpcFilter : IFilter
{
    /// <summary>
    /// Copies the name and builds a new list with one RpcFilterValue per source value, in the same
    /// order; LINQ's Select throws if filter.Values is null.
    /// </summary>
    public RpcFilter(IFilter filter) : this(filter.Name, filter.Values.Select(val => new RpcFilterValue(val)).ToList())
    {
    }

    public RpcFilter(string Name, List<RpcFilterValue> Values)
    {
        this.Name = Name;
        this.Values = Values;
    }

    public string Name { get; init; }

    public List<RpcFilterValue> Values { get; init; }

    IEnumerable<IFilterValue> IFilter.Values => Values;

    /// <summary>
    /// Sends the typed record comparison through the interface overload, so comparing two records
    /// and comparing a record with another IFilter use the same rules.
    /// </summary>
    public virtual bool Equals(RpcFilter? other) => Equals((IFilter?) other);

    public virtual bool Equals(IFilter? other)
    {
        if (other is null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        // The values must be the same list, or both non-null with equal counts and equal pairs in
        // order. So [a, b] differs from [b, a], and two null lists match. Count() may enumerate
        // the other side's values.
        return Name == other.Name
            && (ReferenceEquals(Values, other.Values)
                || (Values != null && other.Values != null
                    && Values.Count == other.Values.Count()
                    && Values.Zip(other.Values, (a, b) => a.Equals(b)).All(eq => eq)));
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Only the name and the value count are hashed; filters that are equal always share
            // both, so the hash stays consistent with Equals.
            return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ (Values != null ? Values.Count : 0);
        }
    }
}

[MessagePackObject(true)]
public record RpcFilterValue(string Name) : IFilterValue
{
    public RpcFilterValue(IFilterValue val) : this(val.Name)
    {
    }

    public virtual bool Equals(RpcFilterValue? other) => Equals((IFilterValue?) other);

    public virtual bool Equals(IFilterValue? other)
    {
        if (other is null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        // Only the name is compared, so a value matches any IFilterValue implementation with the
        // same name.
        return Name == other.Name;
    }

    public override int GetHashCode() => Name != null ? Name.GetHashCode() : 0;
}

[MessagePackObject(true)]
public record RpcFilterValueReference(string Name, string Value) : IFilterValueReference
{
    public RpcFilterValueReference(IFilterValueReference name) : this(name.Name, name.Value)
    {
    }

    public virtual bool Equals(RpcFilterValueReference? other)
    {
        if (other is null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        // Same rules as the interface overload below: both Name and Value must match.
        return Name == other.Name && Value == other.Value;
    }

    public virtual bool Equals(IFilterValueReference? other)
    {
        if (other is null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        return Name == other.Name && Value == other.Value;
    }

    public override int GetHashCode()
    {
        unchecked
        {
            return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ (Value != null ? Value.GetHashCode() : 0);
        }
    }
}
