/*
 * Gives the shared multi-shape text factory its wording for drag triggers. The number of hover
 * object GUIDs on the trigger selects the single, two or many shape sentence and the single or
 * multiple event text.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class ObjectDraggedTriggerTextFactory : MultipleShapeTriggerTextFactoryBase
    {
        protected override string SingleShapeText
        {
            get
            {
                return Design.Properties.Resources.ObjectDraggedSingle;
            }
        }

        protected override string TwoShapeText
        {
            get
            {
                return Design.Properties.Resources.ObjectDraggedTwo;
            }
        }

        protected override string ManyShapeText
        {
            get
            {
                return Design.Properties.Resources.ObjectDraggedMany;
            }
        }

        protected override string SingleEventText
        {
            get
            {
                return Properties.WizardResources.DragSingleObjectEvent;
            }
        }

        protected override string MultipleEventText
        {
            get
            {
                return Properties.WizardResources.DragMultipleObjectEvent;
            }
        }

        /// <summary>
        /// Every wording choice in the base is driven by this list's count. For example, three
        /// GUIDs give ObjectDraggedMany, DragMultipleObjectEvent and the Targets label, while one
        /// gives ObjectDraggedSingle and DragSingleObjectEvent.
        /// </summary>
        protected override IList<Guid> GetTargetGuids(ITrigger trigger)
        {
            return trigger.HoverObjectGuids;
        }
    }
}
