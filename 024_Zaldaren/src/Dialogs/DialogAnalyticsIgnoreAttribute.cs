/*
 * Marks dialog classes, or their base classes since the mark is inherited, to leave out of
 * lifecycle analytics, and caches each type's answer after the first reflection lookup.
 */
using System;
using System.Collections.Concurrent;

namespace Zaldaren.Dialogs {
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class DialogAnalyticsIgnoreAttribute : Attribute {
        private static readonly ConcurrentDictionary<Type, bool> IsIgnoredByType = new ConcurrentDictionary<Type, bool>();

        public static bool IsIgnored(Type dialogType) =>
            IsIgnoredByType.GetOrAdd(dialogType, type => IsDefined(type, typeof(DialogAnalyticsIgnoreAttribute), inherit: true));
    }
}
