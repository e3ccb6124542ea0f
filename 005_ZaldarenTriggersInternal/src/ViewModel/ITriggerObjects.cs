/*
 * Enumerates trigger objects and adds their titles and a single object used for comparison.
 */
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerObjects : IEnumerable<ITriggerObject>
    {
        IEnumerable<string> Titles { get; }

        ITriggerObject CompareObject { get; }
    }
}
