/*
 * A name and value pair that refers to a filter value.
 */
using System;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IFilterValueReference : IEquatable<IFilterValueReference>
    {
        string Name { get; }
        string Value { get; }
    }
}
