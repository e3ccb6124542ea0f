/*
 * An enumerable set of trigger objects, with their titles and one comparison object.
 */
using System.Collections.Generic;
namespace ElbeLia.Triggers.Internal.ViewModel;
internal interface ITriggerObjects : IEnumerable<ITriggerObject>
{
    IEnumerable<string> Titles { get; }
    ITriggerObject CompareObject { get; }
}
