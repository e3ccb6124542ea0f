/*
 * Points at one value inside a named filter by pairing a filter Name with a Value, both required
 * in the JSON. Unlike the filter types, equality here is case-sensitive on both strings, so
 * "Size"/"Large" and "size"/"Large" are different references.
 */
using System;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class FilterValueReference : IFilterValueReference, IEquatable<IFilterValueReference>
    {
        // validating required fields works around default Json constructor overload caused by multiple IFilterValue implementation
        [JsonProperty(Required = Required.Always)]
        public string Name { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string Value { get; set; }

        /// <summary>
        /// Accepts any IFilterValueReference implementation, not only this class, and returns false
        /// for every other type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            else if (ReferenceEquals(this, obj))
            {
                return true;
            }
            else if (obj is IFilterValueReference other)
            {
                return Equals(other);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(IFilterValueReference other)
        {
            if (other is null)
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }
            else
            {
                return string.Equals(Name, other.Name, StringComparison.Ordinal)
                    && string.Equals(Value, other.Value, StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// Multiplying the name hash before the XOR means swapped name and value usually hash
        /// differently; a null part adds zero.
        /// </summary>
        public override int GetHashCode() => (Name?.GetHashCode() ?? 0) * 397 ^ (Value?.GetHashCode() ?? 0);
    }
}
