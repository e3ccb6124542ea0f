/*
 * A named filter holding an enumerable set of values, equatable to other filters.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IFilter : IEquatable<IFilter>
    {
        string Name { get; }
        IEnumerable<IFilterValue> Values { get; }
    }
}
