/*
 * Holds a fixed list of trigger objects and exposes their titles, their enumeration and a
 * comparison object. When the list is empty, Titles yields a single CapsUnassigned entry and
 * CompareObject is built from the trigger instead.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.Components
{
    internal abstract class TriggerObjectsComponent : ITriggerObjects
    {
        /// <summary>
        /// Titles is built on each read, so it follows the list's contents at that moment.
        /// </summary>
        public IEnumerable<string> Titles
        {
            get
            {
                if (!TriggerObjects.Any())
                {
                    return [Resources.CapsUnassigned];
                }

                return TriggerObjects.Select(@object => @object.Title);
            }
        }

        public ITriggerObject CompareObject { get; }

        protected IList<ITriggerObject> TriggerObjects { get; }

        protected TriggerObjectsComponent(IEnumerable<ITriggerObject> triggerObjects, ITrigger trigger)
        {
            // The objects are copied once, so later changes to the passed sequence are not seen.
            TriggerObjects = triggerObjects.ToList();

            // In the event that no objects are provided we'll create an "unassigned" object based on the trigger
            CompareObject = TriggerObjects.FirstOrDefault() ?? ObjectComponentFactory.CreateUnassigned(trigger);
        }

        public IEnumerator<ITriggerObject> GetEnumerator()
        {
            return TriggerObjects.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
