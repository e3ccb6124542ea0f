using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren
{
    /// <summary>
    /// Typed lists of an enum's defined values.
    /// </summary>
    public static class EnumHelper
    {
        public static IEnumerable<T> GetValues<T>() where T : struct, Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        /// <summary>
        /// The defined values other than the default one, which these enums keep for an unset or
        /// unrecognised value (Unknown).
        /// </summary>
        public static IEnumerable<T> GetValidValues<T>() where T : struct, Enum
        {
            return GetValues<T>().Where(value => !EqualityComparer<T>.Default.Equals(value, default));
        }

        /// <summary>
        /// The value of T whose name matches, in any case; a name T does not define throws.
        /// </summary>
        public static T ParseIgnoreCase<T>(string name) where T : struct, Enum
        {
            return (T)Enum.Parse(typeof(T), name, true);
        }
    }
}
