/*
 * Lists every string whose Id is shared with another as "Id: Text". Two entries with Id 7 both
 * appear, and unique Ids give none.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater.Common;

namespace Zaldaren.Bridgewater
{
    public static class bwStringHelper
    {
        public static IList<string> FindDuplicateStrings(IEnumerable<bwString> strings)
        {
            return strings
                .GroupBy(s => s.Id, s => s)
                .Where(g => g.Count() > 1)
                .SelectMany(group => group)
                .Select(s => s.Id + ": " + s.Text)
                .ToList();
        }
    }
}
