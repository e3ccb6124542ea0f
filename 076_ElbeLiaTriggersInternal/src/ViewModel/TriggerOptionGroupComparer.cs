/*
 * Sorts option group names so the group named by Resources.ObjectsWithAnimations comes before all
 * others. The rest, and equal or null names, fall back to ordinal comparison, with null first.
 */
using System.Collections.Generic;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TriggerOptionGroupComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            if (x == y || x == null || y == null)
            {
                return string.CompareOrdinal(x, y);
            }
            if (x.Equals(Resources.ObjectsWithAnimations))
            {
                return -1;
            }
            if (y.Equals(Resources.ObjectsWithAnimations))
            {
                return 1;
            }
            return string.CompareOrdinal(x, y);
        }
    }
}
