/*
 * A filter value read from JSON with a required Name. Equality against any IFilterValue compares
 * names ordinally and ignores case. The hash uses the same comparer, so equal values always hash
 * alike, and a null name hashes to zero.
 */
using System;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class FilterValue : IFilterValue, IEquatable<IFilterValue>
    {
        // validating required fields works around default Json constructor overload caused by multiple IFilterValue implementation
        [JsonProperty(Required = Required.Always)]
        public string Name { get; set; }

        public override bool Equals(object obj) => Equals(obj as IFilterValue);

        public bool Equals(IFilterValue other)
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
                return string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
            }
        }

        public override int GetHashCode() => Name is null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
    }
}
