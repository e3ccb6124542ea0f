/*
 * Gives the shared multi-shape text factory its wording for intersect triggers. The number of
 * intersect object GUIDs on the trigger selects the single, two or many shape sentence and the
 * single or multiple event text.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class ObjectIntersectsTriggerTextFactory : MultipleShapeTriggerTextFactoryBase
    {
        protected override string SingleShapeText
        {
            get
            {
                return Design.Properties.Resources.ObjectIntersectsSingle;
            }
        }

        protected override string TwoShapeText
        {
            get
            {
                return Design.Properties.Resources.ObjectIntersectsTwo;
            }
        }

        protected override string ManyShapeText
        {
            get
            {
                return Design.Properties.Resources.ObjectIntersectsMany;
            }
        }

        protected override string SingleEventText
        {
            get
            {
                return Properties.WizardResources.IntersectsSingleEvent;
            }
        }

        protected override string MultipleEventText
        {
            get
            {
                return Properties.WizardResources.IntersectsMultipleEvent;
            }
        }

        /// <summary>
        /// Every wording choice in the base is driven by this list's count. For example, four GUIDs
        /// give ObjectIntersectsMany, IntersectsMultipleEvent and the Targets label, while one
        /// gives ObjectIntersectsSingle and IntersectsSingleEvent.
        /// </summary>
        protected override IList<Guid> GetTargetGuids(ITrigger trigger)
        {
            return trigger.IntersectObjectGuids;
        }
    }
}
