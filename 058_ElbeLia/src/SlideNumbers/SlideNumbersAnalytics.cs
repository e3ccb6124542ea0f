/*
 * Reports one analytics pair, "slide-numbers-in-use", whose value joins with ", " every variable
 * in the collection with UseCount above zero. A null collection gives no pairs.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace ElbeLia.SlideNumbers
{
    public static class SlideNumbersAnalytics
    {
        public static IEnumerable<(string Name, object Value)> Get(IVariables? storyFileVariables)
        {
            if (storyFileVariables == null)
            {
                return Enumerable.Empty<(string, object)>();
            }

            return new[]
            {
                (Name: "slide-numbers-in-use", Value: (object)string.Join(", ", storyFileVariables.Where(variable => variable.UseCount > 0))),
            };
        }
    }
}
