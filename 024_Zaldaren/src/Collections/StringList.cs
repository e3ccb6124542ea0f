using System;
using System.Collections.Generic;

namespace Zaldaren.Collections
{
    /// <summary>
    /// A list of strings, kept in the order they are added.
    /// </summary>
    public class StringList : List<string>
    {
        public StringList()
        {
        }

        public StringList(IEnumerable<string> strings) : base(strings)
        {
        }

        /// <summary>
        /// When set, Contains and IndexOf match strings whatever their case.
        /// </summary>
        public bool IgnoreCase { get; set; }

        public new bool Contains(string value) => IndexOf(value) >= 0;

        public new int IndexOf(string value)
        {
            var comparison = IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return FindIndex(item => string.Equals(item, value, comparison));
        }
    }
}
