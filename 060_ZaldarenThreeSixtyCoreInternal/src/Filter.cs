/*
 * Models a named filter and its list of selectable values as read from JSON. Equality looks at the
 * name only, so two filters with the same name but different selections count as equal. Name
 * matching ignores letter case, and the hash uses the same comparer, so filters behave correctly
 * as set members and dictionary keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class Filter : IFilter, IEquatable<IFilter>
    {
        // validating required fields works around default Json constructor overload caused by multiple IFilter implementation
        [JsonProperty(Required = Required.Always)]
        public string Name { get; set; }

        [JsonProperty(Required = Required.Always)]
        public List<FilterValue> Selections { get; set; }

        /// <summary>
        /// Copies into a new list on every read, so callers going through IFilter get a snapshot
        /// that later changes to Selections do not reach.
        /// </summary>
        IEnumerable<IFilterValue> IFilter.Values => Selections.Cast<IFilterValue>().ToList();

        public override bool Equals(object obj) => Equals(obj as IFilter);

        public bool Equals(IFilter other)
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
